// Stand-in for the vendor's browsing API: experts of a category by comm mode, an expert's readings,
// puja categories and pujas, and one reading or puja; lists are paged by rowsdone/pagesize.
using System.Collections.Generic;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class BrowseRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("GetExpertsV2", call => Page(call, call.Store.ExpertsIn(call.Arg<string>("categoryid"), call.Arg<SessionCommMode>("commmode"))));
            routes.Add("ReadServicesExpertAsync", call =>
            {
                long expertId = call.Arg<long>("ExpertId");
                return Page(call, call.Store.Seed.Services.Where(s => s.ExpertUserId == expertId).Select(call.Store.ToItem));
            });
            routes.Add("GetPujaCategoriesAsync", call => Page(call, call.Store.Seed.PujaCategories.Select(c => new Category
            {
                Id = c.Id,
                Name = c.Name,
                NameSmall = c.NameSmall,
                NameTwisted = string.IsNullOrEmpty(c.NameTwisted) ? c.Name : c.NameTwisted,
                Description = c.Description,
                ImageUrl = c.ImageUrl,
                ReturnStatus = ReturnStatus.Success
            })));
            routes.Add("ReadServicesPujaAsync", call =>
            {
                string categoryId = call.Arg<string>("pcid");
                return Page(call, call.Store.Seed.Pujas.Where(p => p.PujaCategoryId == categoryId).Select(call.Store.ToItem));
            });
            routes.Add("GetServiceDetailAsync", GetServiceDetail);
        }

        /// <summary>
        /// The rows after the first rowsdone, at most pagesize of them (20 when not said).
        /// </summary>
        private static List<T> Page<T>(ApiCall call, IEnumerable<T> rows)
        {
            int pageSize = call.Arg<int?>("pagesize") ?? 20;
            return rows.Skip(System.Math.Max(0, call.Arg<int>("rowsdone"))).Take(System.Math.Max(0, pageSize)).ToList();
        }

        /// <summary>
        /// A reading or a puja by id, else an item with ReturnStatus NotFound.
        /// </summary>
        private static object GetServiceDetail(ApiCall call)
        {
            long id = call.Arg<long>("serviceid");
            SeedItem item = call.Store.Seed.Services.Concat(call.Store.Seed.Pujas).FirstOrDefault(s => s.Id == id);
            return item == null ? new Item { ReturnStatus = ReturnStatus.NotFound } : call.Store.ToItem(item);
        }
    }
}
