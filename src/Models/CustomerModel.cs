/*
 * Holds one customer's names and type selections, with static helpers that build a fixed
 * two-customer list and derive type lists from the customer id. LoadEditData fills both option
 * lists from CustomerTypeModel.GetAll and takes the current types from the posted ids, or, when
 * none were posted, from whether CustomerID is even or odd. Validation attributes make both names
 * and both posted id lists required, so a bind without any selection leaves ModelState invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace KendoUIMvcApplication6.Models
{
    public class CustomerModel
    {
        public int CustomerID { get; set; }

        [Required(ErrorMessage = "First Name is required.")]
        public string FirstName { get; set; }

        [Required(ErrorMessage = "Last Name is required.")]
        public string LastName { get; set; }

        public IList<CustomerTypeModel> CustomerTypes { get; set; }
        public IList<CustomerTypeModel> DefaultType { get; set; }

        [Display(Name = "Customer Types")]
        public IList<CustomerTypeModel> AvailableCustomerTypes { get; set; }

        [Display(Name = "Default Type")]
        public IList<CustomerTypeModel> AvailableCustomerTypesForDefaultSelection { get; set; }

        /// <summary>
        /// Holds type ids as strings from the form; LoadEditData compares them with
        /// CustomerTypeId.ToString(), so a value that is not a plain decimal integer matches no
        /// type.
        /// </summary>
        [Required(ErrorMessage = "Select at least one customer type.")]
        public List<string> PostedCustomerTypes { get; set; }

        [Required(ErrorMessage = "Select at least one default type.")]
        public List<string> PostedDefaultTypes { get; set; }

        public void LoadEditData()
        {
            // The two separate GetAll calls give each list its own instances, so changing an item
            // in one list leaves the other list unchanged.
            AvailableCustomerTypes = CustomerTypeModel.GetAll();
            AvailableCustomerTypesForDefaultSelection = CustomerTypeModel.GetAll();
            if (PostedCustomerTypes != null)
            {
                CustomerTypes = CustomerTypeModel.GetAll().Where(c => PostedCustomerTypes.Contains(c.CustomerTypeId.ToString())).ToList();
            }
            else
            {
                // Runs only when PostedCustomerTypes is null, as on a first load; an empty posted
                // list still takes the filter branch above and yields no types.
                CustomerTypes = GetCustomerTypeForCustomer(CustomerID);
            }

            // DefaultType comes from the id's parity alone; PostedDefaultTypes is not read here.
            DefaultType = GetDefaultCustomerTypeForCustomer(CustomerID);
        }

        public static IList<CustomerModel> GetAll()
        {
            return new List<CustomerModel>()
            {
                new CustomerModel()
                {
                    CustomerID = 1,
                    FirstName = "John",
                    LastName = "Doe",
                },
                new CustomerModel()
                {
                    CustomerID = 2,
                    FirstName = "Jane",
                    LastName = "Smith",
                }
            };
        }

        public static IList<CustomerTypeModel> GetCustomerTypeForCustomer(int customerId)
        {
            var types = new List<CustomerTypeModel>();
            // C# remainder keeps the sign, so a negative odd id gives -1, matches no case and
            // returns an empty list; for example, id 2 gives Urgent, and id 1 gives Over5Years and
            // Regular.
            switch (customerId % 2)
            {
                case 0:
                    types.Add(
                        new CustomerTypeModel()
                        {
                            CustomerTypeId = 1,
                            TypeName = "Urgent"
                        });
                    break;
                case 1:
                    types.Add(
                        new CustomerTypeModel()
                        {
                            CustomerTypeId = 3,
                            TypeName = "Over5Years"
                        });
                    types.Add(
                        new CustomerTypeModel()
                        {
                            CustomerTypeId = 4,
                            TypeName = "Regular"
                        });
                    break;
            }

            return types;
        }

        public static IList<CustomerTypeModel> GetDefaultCustomerTypeForCustomer(int customerId)
        {
            var types = new List<CustomerTypeModel>();
            // Same parity rule: even ids default to Regular, positive odd ids to Over5Years, and
            // negative odd ids get an empty list.
            switch (customerId % 2)
            {
                case 0:
                    types.Add(
                        new CustomerTypeModel()
                        {
                            CustomerTypeId = 4,
                            TypeName = "Regular"
                        });
                    break;
                case 1:
                    types.Add(
                        new CustomerTypeModel()
                        {
                            CustomerTypeId = 3,
                            TypeName = "Over5Years"
                        });
                    break;
            }

            return types;
        }
    }
}
