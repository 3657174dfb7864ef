/*
 * Defines a customer type as an integer id with a display name, and supplies a fixed catalog of
 * four types.
 */
using System.Collections.Generic;
using System.Web;

namespace KendoUIMvcApplication6.Models
{
    public class CustomerTypeModel
    {
        public int CustomerTypeId { get; set; }
        public string TypeName { get; set; }

        /// <summary>
        /// Builds a new list of new objects on each call, so a caller can change the result without
        /// affecting later calls; the ids run from 1 to 4, and CustomerModel matches posted values
        /// against them.
        /// </summary>
        public static IList<CustomerTypeModel> GetAll()
        {
            return new List<CustomerTypeModel>
            {
                new CustomerTypeModel
                {
                    CustomerTypeId = 1,
                    TypeName = "Urgent"
                },
                new CustomerTypeModel
                {
                    CustomerTypeId = 2,
                    TypeName = "VIP"
                },
                new CustomerTypeModel
                {
                    CustomerTypeId = 3,
                    TypeName = "Over5Years"
                },
                new CustomerTypeModel
                {
                    CustomerTypeId = 4,
                    TypeName = "Regular"
                }
            };
        }
    }
}
