/*
 * Customer account and basket actions that share state through the session. Session["Cart"] holds
 * the signed-in user's Cart and also serves as the login marker. Session["CartLine"] keeps the
 * last line added, and Session["LastPage"] holds the page to return to after login. When nobody is
 * signed in, addInBasket parks a line and shows the login view. LoginAuthority then builds a new
 * cart, adds that parked line and, if there was no cart before, subtracts its quantity from the
 * product's stock.
 */
using PasSionDvDsTorE.Models;
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace PasSionDvDsTorE.Controllers
{
    public class UserController : Controller
    {
        //
        // GET: /User/
        private IPassionDVDStoreRepository repo;
        /// <summary>
        /// MVC creates a new controller for each request, so these fields last only for one
        /// request; the session carries the cart from one request to the next.
        /// </summary>
        Cart cart = new Cart();
        CartLine line = new CartLine();
        public UserController(IPassionDVDStoreRepository r)
        {
            repo = r;
        }
        public ActionResult ForgetPassword()
        {
            return View();
        }
        public ActionResult UploadImg()
        {
            string name = "";
            // Each accepted image gets a new GUID name that keeps its extension. With several
            // files, only the last accepted name is shown; if none is accepted, name stays empty
            // and the picture path is just "/Files/".
            for (int i = 0; i < Request.Files.Count; i++)
            {

                HttpPostedFileBase file = Request.Files[i];

                string extension = Path.GetExtension(file.FileName).ToLower();
                // The extension is lowercased first, so "PHOTO.JPG" passes as ".jpg".
                if (extension != ".jpg" && extension != ".jpeg" && extension != ".png" && extension != ".gif") continue;
                name = Guid.NewGuid() + extension;
                // The file is saved in the application's ~/Files folder, which is the /Files/ URL
                // set in ViewBag.Picture below.
                file.SaveAs(Path.Combine(Server.MapPath("~/Files"), name));

            }
            ViewBag.Picture = "/Files/" + name;
            return View("Register");
        }
        public ActionResult LoginAuthority()
        {
            string email = Request["Email"];
            string password = Request["Password"];

            // isUserExists returns false for an unknown email, a wrong password or any database
            // error.
            if (repo.isUserExists(email, password))
            {
                User u = repo.getCustomer(email);
                // An account whose first name is exactly "Admin" goes to the admin area, and no
                // cart is created for it.
                if (u.Fname.Equals("Admin"))
                    return Redirect("/Admin/Index");
                else
                {

                    cart = new Cart();
                    cart.u = u;
                    // Picks up a line parked by addInBasket; the cast yields null when the key is
                    // absent.
                    line = (CartLine)Session["CartLine"];
                    if (line != null)
                    {
                        cart.addItem(line);
                        // Stock is reduced only when no cart existed yet, because the signed-out
                        // path of addInBasket left stock unchanged. The product is reloaded first,
                        // so if stored stock is 10 and the line quantity is 3, it is saved as 7.
                        if (Session["Cart"] == null)
                        {
                            line.p = repo.getMovie(line.p.Id);
                            line.p.Quantity = line.p.Quantity - line.quantity;
                            repo.updateMovie(line.p);
                        }
                    }
                    Session["Cart"] = cart;
                    // EditDetails and YourDetails set LastPage when they demand a login; without
                    // it the user lands on the home page.
                    string s = (string)Session["LastPage"];
                    if (s != null)
                        return Redirect(s);
                    else
                        return Redirect("/Home/Index");
                }
            }
            else
            {
                ViewBag.Message = "Invalid! Email or Password";
                return View("Login");
            }
        }

        /// <summary>
        /// Returns JSON true when a user with exactly this first name exists. The parameter must
        /// stay named Fname to bind from the request.
        /// </summary>
        public JsonResult CheckUserName(string Fname)
        {
            if (repo.CheckUserName(Fname))
            {
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            return Json(false, JsonRequestBehavior.AllowGet);
        }
        public ActionResult addInBasket()
        {
            // Q and id must both be integers or int.Parse throws. An unknown id gives a null
            // movie, so the check below then throws.
            int quantity = int.Parse(Request["Q"]);
            Product movie = repo.getMovie(int.Parse(Request["id"]));
            // The quantity must lie between 1 and the current stock: with stock 4, a quantity of 1
            // to 4 is accepted and 5 sends the user back to the details page.
            if (quantity < 1 || quantity > movie.Quantity)
                return Redirect("/Product/Details?id=" + Request["id"]);
            cart = (Cart)Session["Cart"];
            // With no cart the user is not signed in, so the line is only parked for
            // LoginAuthority and stock is left unchanged.
            if (cart == null)
            {
                CartLine line = new CartLine();
                line.p = movie;
                line.quantity = quantity;
                Session["CartLine"] = line;

                return View("Login");

            }
            else
            {
                CartLine line = new CartLine();
                line.p = movie;
                line.quantity = quantity;
                Session["CartLine"] = line;

                cart.addItem(line);
                // A signed-in user's stock is reduced at once: with stock 4 and quantity 2, the
                // product is saved with 2.
                line.p.Quantity = line.p.Quantity - line.quantity;
                repo.updateMovie(line.p);
                Session["Cart"] = cart;

                return Redirect("/Home/Index");

            }

        }

        public ActionResult Login()
        {
            return PartialView();
        }
        public ActionResult Register()
        {
            ViewBag.Picture = "/Files/profile.jpg";
            return View();
        }
        public ActionResult EditDetails()
        {
            cart = (Cart)Session["Cart"];
            if (cart != null)
            {
                return View(cart);
            }
            else
            {
                // LastPage makes LoginAuthority redirect back here after the user signs in.
                Session["LastPage"] = "/User/EditDetails";

                return View("Login");
            }


        }

        public ActionResult YourDetails()
        {
            cart = (Cart)Session["Cart"];
            if (cart != null)
            {
                return View(cart);
            }
            else
            {
                Session["LastPage"] = "/User/YourDetails";
                return View("Login");
            }

        }
        public ActionResult Update(User u)
        {
            cart = (Cart)Session["Cart"];
            if (ModelState.IsValid && cart != null)
            {
                // The record to update is identified by the user stored in the session, not by any
                // id in the posted form.
                u.Id = cart.u.Id;
                repo.updateCustomer(u);

                return Redirect("/Home/Index");
            }
            else
            {
                // A relative URL, which the browser resolves against the current path under
                // /User/.
                return Redirect("EditDetails");

            }

        }

        public ActionResult addCustomer(User u)
        {

            if (ModelState.IsValid)
            {
                // addCustomer hashes u.Password in place, so the same object passed to
                // dbConnect.Insert below already carries the hashed password.
                repo.addCustomer(u);
                DBConnect dbConnect = new DBConnect();
                dbConnect.Insert(u);
                return Redirect("/User/Login");
            }
            else
            {
                return Redirect("Register");
            }


        }
        public ActionResult ShoppingBasket()
        {
            // The model is null when nobody is signed in.
            return View(Session["Cart"]);
        }

    }
}
