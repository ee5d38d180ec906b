/*
 * Product listing and detail actions backed by the repository. Index renders all products as a
 * partial view, while Products renders them as a full page.
 */
using System;
using System.Web;
using System.Web.Mvc;
using PasSionDvDsTorE.Models;

namespace PasSionDvDsTorE.Controllers
{
    public class ProductController : Controller
    {
        //
        // GET: /Product/
        private IPassionDVDStoreRepository repo;
        public ProductController(IPassionDVDStoreRepository r)
        {
            repo = r;
        }
        public ActionResult Index()
        {
            return PartialView(repo.getMovies());
        }
        public ActionResult Products()
        {

            return View(repo.getMovies());
        }
        public ActionResult Details()
        {
            // int.Parse throws when id is missing or not numeric, so the request ends in an
            // exception instead of reaching the view.
            int id = int.Parse(Request["id"]);
            return View(repo.getMovie(id));
        }



    }
}
