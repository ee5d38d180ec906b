/*
 * Product row with a name, a decimal price, a stock quantity, and category and actor keys that may
 * be null.
 */
using System;

namespace PasSionDvDsTorE.Models
{
    public class Product
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public int Quantity { get; set; }
        public Nullable<int> CategoryId { get; set; }
        public Nullable<int> ActorId { get; set; }
    }
}
