/*
 * Serves one view per category name. Every action passes the same full, unfiltered product list
 * from the repository to the view that shares the action's name.
 */
using System.Web;
using System.Web.Mvc;
using PasSionDvDsTorE.Models;

namespace PasSionDvDsTorE.Controllers
{
    public class CategoryController : Controller
    {
        //
        // GET: /Category/
        private IPassionDVDStoreRepository repo;
        /// <summary>
        /// The repository arrives through constructor injection, using the Ninject binding for
        /// IPassionDVDStoreRepository.
        /// </summary>
        public CategoryController(IPassionDVDStoreRepository r)
        {
            repo = r;
        }
        public ActionResult Bollywood()
        {
            return View(repo.getMovies());
        }
        public ActionResult hollywood()
        {
            return View(repo.getMovies());
        }
        public ActionResult lollywood()
        {
            return View(repo.getMovies());
        }
        public ActionResult romantic()
        {
            return View(repo.getMovies());
        }
        public ActionResult horror()
        {
            return View(repo.getMovies());
        }
        public ActionResult love_stories()
        {
            return View(repo.getMovies());
        }

    }
}
