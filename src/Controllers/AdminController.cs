using System;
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
            if (u.Email == "admin@store.example" && u.Password == "ADMIN_PASSWORD_PLACEHOLDER")
            {
                
                ViewBag.x = "Logged";
                return View("Index");

            }
            else
            {
                ViewBag.x = "Invalid User Name and Password.";
                return View("Index");
            }


        }


        public ActionResult AddProduct()
        {
            return View();
        }

        public ActionResult DeleteProduct() {

            repo.getMovie(3);
            return View(repo.getMovie(13));
        }

        public ActionResult EditProduct()
        {

            
            return View(repo.getMovie(13));
        }



    }
}
