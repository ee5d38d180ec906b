/*
 * Home, contact and site-search actions. SearchResults and Search both read the "search" request
 * value and call the repository's search method. The first renders the resulting list as a partial
 * view, and the second returns it as JSON.
 */
using PasSionDvDsTorE.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace PasSionDvDsTorE.Controllers
{
    public class HomeController : Controller
    {
        private IPassionDVDStoreRepository repo;
        public HomeController(IPassionDVDStoreRepository r)
        {
            repo = r;
        }
        public ActionResult Complaints_Suggestions()
        {
            return View();
        }
        public ActionResult Index()
        {
            return View();
        }
        public ViewResult contact()
        {
            return View();
        }
        public ActionResult Add()
        {
            if (ModelState.IsValid)
            {
                return View("Index");
            }
            else
            {
                return View("Complaints_Suggestions");
            }
        }
        public ActionResult SearchResults()
        {
            // Request["search"] looks in the query string, form, cookies and server variables, and
            // is null when the value is absent; search treats null as an empty term.
            string s = Request["search"];
            List<Product> p = repo.search(s);
            return PartialView(p);
        }
        public JsonResult Search()
        {
            string s = Request["search"];
            List<Product> p = repo.search(s);
            // MVC refuses to return JSON to a GET request unless AllowGet is passed.
            return Json(p, JsonRequestBehavior.AllowGet);         
        }


    }
}
