/*
 * A shopping cart holds the signed-in user and a list of lines, each pairing a product with a
 * quantity; UserController keeps it in the session.
 */
using System.Collections.Generic;
using System.Web;

namespace PasSionDvDsTorE.Models
{
    public class Cart
    {
        public User u { get; set; }

        public List<CartLine> collection = new List<CartLine>();
        
        public void addItem(CartLine c)
        {
            collection.Add(c);
        }
        public void removeItem(CartLine c)
        {
            // CartLine does not override Equals, so Remove deletes a line only when given the same
            // instance.
            collection.Remove(c);
        }

    }
    public class CartLine
    {
        public Product p { get; set; }
        public int quantity;
    }
}
