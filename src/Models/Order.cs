/*
 * Record holding an Id, optional cid and payementDetails numbers, and free-text orderDetails.
 */
using System;
using System.Web;

namespace PasSionDvDsTorE.Models
{
    public class Order
    {
        public int Id { get; set; }
        public Nullable<int> cid { get; set; }
        public Nullable<int> payementDetails { get; set; }
        public string orderDetails { get; set; }
    }
}
