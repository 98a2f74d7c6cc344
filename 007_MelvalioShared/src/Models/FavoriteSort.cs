/*
 * Pairs a favorite's id with a date for sorting favorites.
 */
using System;

namespace Melvalio.Shared.Models
{
    public class FavoriteSort
    {
        public string FavoriteId { get; set; }

        public DateTime Date { get; set; }
    }
}
