/*
 * Entity Framework repository behind IPassionDVDStoreRepository. Each method creates its own
 * PassionDataBaseEntities context and disposes it before returning, so the entities it returns are
 * detached. The update methods reattach them by marking the entry Modified. Passwords are hashed
 * with Crypto.HashPassword on add and update, and checked with Crypto.VerifyHashedPassword. search
 * matches a lowercased term against category and Fankar names in both directions, and returns
 * products from every matched category or actor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;

namespace PasSionDvDsTorE.Models
{
    public class PassionDVDStoreRepository : IPassionDVDStoreRepository
    {

        /// <summary>
        /// Reassigned on every call, so it only ever holds the context of the call in progress.
        /// </summary>
        private PassionDataBaseEntities db;
       public void addCustomer(User u)
       {
           db = new PassionDataBaseEntities();
           using (db)
           {
               u.Password = Crypto.HashPassword(u.Password);
               db.Users.Add(u);
               db.SaveChanges();
           }
       }
        public bool CheckUserName(string n) {
            User u;
            db = new PassionDataBaseEntities();
            using (db)
            {
                // Equals is translated to SQL here, so case sensitivity follows the database
                // collation.
                u = db.Users.FirstOrDefault(x => x.Fname.Equals(n));
            }
            if (u != null)
                return true;
            else
            return false;
        }

        
         

        
        public bool isUserExists(string email, string password)
        {
            User u;
            db = new PassionDataBaseEntities();
            using (db)
            {
                try
                {
                     // First throws when no user has this email, and the catch turns that and any
                     // other failure into false.
                     u = db.Users.First(x => x.Email.Equals(email));
                     if (Crypto.VerifyHashedPassword(u.Password, password))
                         return true;
                     else return false;
                   
                }
                catch
                {
                    return false;
                }
            }
        }

        public User getCustomer(string e)
        {
            User u;
            db = new PassionDataBaseEntities();
            using(db)
            {
                // Throws InvalidOperationException when no user has this email; LoginAuthority
                // calls isUserExists first.
                u = db.Users.First(x => x.Email.Equals(e));
            }
            return u;
        }

        

       

        

        public void updateCustomer(User u)
        {
            db = new PassionDataBaseEntities();
            using (db)
            {
                // Whatever Password holds is hashed, so u must carry the plain-text password; a
                // value that is already a hash would be hashed again.
                u.Password = Crypto.HashPassword(u.Password);
                // Marking the entry Modified attaches the detached entity, and SaveChanges writes
                // all of its mapped columns from u's current values.
                db.Entry(u).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
            }

        }

        

        public void updateMovie(Product p)
        {
               db = new PassionDataBaseEntities();
            using (db)
            {
                db.Entry(p).State = System.Data.Entity.EntityState.Modified;
                db.SaveChanges();
            }
        }

      

        
        public List<Product> getMovies()
        {
            List<Product> p;
            db = new PassionDataBaseEntities();
            using (db)
            {
                p = db.Products.ToList();
            }
            return p;
        }

        public Product getMovie(int id)
        {
            Product p;
            db = new PassionDataBaseEntities();
            using (db)
            {
                // Find returns null when no product has this key.
                p = db.Products.Find(id);
            }
            return p;
        }
        public List<Product> search(string s)
        {
            // A null term becomes "", which every name contains, so every category and Fankar
            // matches and all of their products are returned.
            s = (s ?? "").ToLower();
            PassionDataBaseEntities db=new PassionDataBaseEntities();
            List<Product> p = new List<Product>();
            List<int> idactor = new List<int>();
            List<int> idGenre = new List<int>();
            List<Fankar> fankars = db.Fankars.ToList();
            List<Category> categories = db.Categories.ToList();
            foreach (Category category in categories)
            {
                // Containment is checked both ways: "horror" matches a "Horror" category, and
                // "best horror films" matches it too because the term contains the name.
                if (category.Name.ToLower().Contains(s) || s.Contains(category.Name.ToLower()))
                {
                    idGenre.Add(category.Id);
                }
            }
            foreach (Fankar f in fankars)
            {
                string name=f.Name.ToLower();
                if (s.Contains(name) || name.Contains(s))
                {
                    idactor.Add(f.Id);
                }
            }
            
            foreach (int i in idGenre)
            {
                // This runs one query per matched id, so a product found through both its category
                // and its actor is added twice.
                foreach (Product product in db.Products.Where(x => x.CategoryId == i))
                {
                    p.Add(product);
                }
            }
            foreach (int i in idactor)
            {
                foreach (Product product in db.Products.Where(x => x.ActorId == i))
                {
                    p.Add(product);
                }
            }
            db.Dispose();
            // Distinct uses reference equality. Within this single context EF returns the same
            // instance for the same row, so the duplicates from the two loops collapse into one.
            return p.Distinct().ToList();
        }
    }
}
