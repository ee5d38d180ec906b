/*
 * Named record; search matches its Name against the search term and compares its Id with
 * Product.ActorId.
 */
using System;
using System.Web;

namespace PasSionDvDsTorE.Models
{
    public class Fankar
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<int> MovieId { get; set; }
    }
}
