/*
 * Gathers the lists for home content: featured, recent and top-ranked products, alliances,
 * category images and actions. Each list starts as a new empty list, so callers can enumerate it
 * before anything is filled in.
 */
using System;
using System.Collections.Generic;

namespace GalsaVo.Model.Transport
{
    public class HomeServices
    {
        public List<Product> FeaturedProducts { get; set; } = new List<Product>();

        public List<Product> LastShopping { get; set; } = new List<Product>();

        public List<Product> TopRankingProducts { get; set; } = new List<Product>();

        public List<Alliance> TopAlliances { get; set; } = new List<Alliance>();

        public List<RemoteImages> ImagesCategory { get; set; } = new List<RemoteImages>();

        public List<Action> Actions { get; set; } = new List<Action>();
    }
}
