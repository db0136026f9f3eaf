/*
 * Platform hook that produces a Firebase token result as obFirebase.
 */
using Newtonsoft.Json;
using BraroVan.Models;
using System.Threading.Tasks;

namespace BraroVan.Helpers.Interface.Firebase
{
    public interface IFirebaseService
    {
        Task<obFirebase> GenerateFirebaseToken();
    }
}
