using Kendo.Mvc.Extensions;
using KendoUIMvcApplication6.Models;
using System.Collections.Generic;
using System.Web.Mvc;

namespace KendoUIMvcApplication6.Controllers
{
    public class CustomerController : Controller
    {
        /// <summary>
        /// The list is static, so every request and user shares it, and additions last only until
        /// the application restarts. List&lt;T&gt; is not thread-safe, so every use takes a lock on it
        /// and views get a copy.
        /// </summary>
        private static readonly IList<CustomerModel> customers = CustomerModel.GetAll();

        private static List<CustomerModel> CopyOfCustomers()
        {
            lock (customers)
            {
                return new List<CustomerModel>(customers);
            }
        }

        // GET: Customer
        public ActionResult Index()
        {
            return View(CopyOfCustomers());
        }

        [HttpPost]
        public ActionResult Update(CustomerModel model)
        {
            if (model != null && ModelState.IsValid)
            {
                lock (customers)
                {
                    for (var i = 0; i < customers.Count; i++)
                    {
                        if (customers[i].CustomerID == model.CustomerID)
                        {
                            customers[i] = model;
                        }
                    }
                }

                // GridRouteValues carries the grid's current paging, sorting and filtering into
                // the redirect, so the grid reopens in the same state.
                return RedirectToAction("Index", this.GridRouteValues());
            }
            else
            {
                // Posted type ids are handed back to the view so the user's selection survives a
                // failed validation.
                ViewData["postedCustomerTypes"] = model.PostedCustomerTypes;
                return View("Index", CopyOfCustomers());
            }
        }

        [HttpPost]
        public ActionResult Create(CustomerModel model)
        {
            if (ModelState.IsValid)
            {
                // The model is added as posted; nothing here assigns or checks CustomerID, so
                // duplicate or zero ids are possible.
                lock (customers)
                {
                    customers.Add(model);
                }
                return RedirectToAction("Index", this.GridRouteValues());
            }
            return View("Index", CopyOfCustomers());
        }
    }
}
