/*
 * Contract for data access over two entities: users, which can be added, fetched by a string,
 * checked and updated, and products, which can be listed, fetched by id, updated and searched.
 */
using System.Collections.Generic;

namespace PasSionDvDsTorE.Models
{
    public interface IPassionDVDStoreRepository
    {
        void addCustomer(User u);
        bool CheckUserName(string n);
        bool isUserExists(string email, string password);
        User getCustomer(string e);
        void updateCustomer(User u);
        void updateMovie(Product p);
        List<Product> getMovies();
        Product getMovie(int id);
        List<Product> search(string s);
    }
}
