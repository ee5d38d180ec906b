/*
 * Admin area actions. Validate compares the posted email and password with the AdminEmail and
 * AdminPassword app settings and, on a match, stores the email in Session["Admin"]. The product
 * actions check that key and fall back to the Index view when it is absent.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Mvc;
using PasSionDvDsTorE.Models;

namespace PasSionDvDsTorE.Controllers
{
    public class AdminController : Controller
    {
        private IPassionDVDStoreRepository repo;
        public AdminController(IPassionDVDStoreRepository r)
        {
            repo = r;
        }
        //
        // GET: /Admin/

        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Validate(User u)
        {
            // Both comparisons are exact, case-sensitive string equality.
            if (u.Email == ConfigurationManager.AppSettings["AdminEmail"] && u.Password == ConfigurationManager.AppSettings["AdminPassword"])
            {
                // Session["Admin"] is the only marker the other actions check, and it lasts until
                // the session ends.
                Session["Admin"] = u.Email;
                ViewBag.Message = "Logged";
                return View("Index");

            }
            else
            {
                ViewBag.Message = "Invalid User Name and Password.";
                return View("Index");
            }


        }


        public ActionResult AddProduct()
        {
            if (Session["Admin"] == null) return View("Index");
            return View();
        }

        public ActionResult DeleteProduct() {
            if (Session["Admin"] == null) return View("Index");
            // getMovie returns null when no product has id 13, so the view then receives a null
            // model.
            return View(repo.getMovie(13));
        }

        public ActionResult EditProduct()
        {
            if (Session["Admin"] == null) return View("Index");
            
            return View(repo.getMovie(13));
        }



    }
}
