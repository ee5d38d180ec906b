using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;

namespace PasSionDvDsTorE.Models
{
    public class PassionDVDStoreRepository : IPassionDVDStoreRepository
    {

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
                u = db.Users.First(x => x.Email.Equals(e));
            }
            return u;
        }

        

       

        

        public void updateCustomer(User u)
        {
            db = new PassionDataBaseEntities();
            using (db)
            {
                u.Password = Crypto.HashPassword(u.Password);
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
                p = db.Products.Find(id);
            }
            return p;
        }
        public List<Product> search(string s)
        {
            s = (s ?? "").ToLower();
            PassionDataBaseEntities db=new PassionDataBaseEntities();
            List<Product> p = new List<Product>();
            List<int> idactor = new List<int>();
            List<int> idGenre = new List<int>();
            List<Product> p1 = db.Products.ToList();
            List<Fankar> f1 = db.Fankars.ToList();
            List<Category> c = db.Categories.ToList();
            foreach (Category c1 in c)
            {
                if (c1.Name.ToLower().Contains(s) || s.Contains(c1.Name.ToLower()))
                {
                    idGenre.Add(c1.Id);
                }
            }
            foreach (Fankar f in f1)
            {
                string name=f.Name.ToLower();
                if (s.Contains(name) || f.Name.ToLower().Contains(s))
                {
                    idactor.Add(f.Id);
                }
            }
            
            IQueryable<Product> p2 ;
            foreach (int i in idGenre)
            {
                p2 = db.Products.Where(x => x.CategoryId == i);
                foreach (Product p3 in p2)
                {
                    p.Add(p3);
                }
            }
            IQueryable<Product> p4;
            foreach (int i in idactor)
            {
                p4 = db.Products.Where(x => x.ActorId == i);
                foreach (Product p3 in p4)
                {
                    p.Add(p3);
                }
            }
            db.Dispose();
            return p.Distinct().ToList();
        }
    }
}
