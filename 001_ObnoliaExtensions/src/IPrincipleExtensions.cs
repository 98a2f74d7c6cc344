using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

namespace Obnolia.Extensions
{
    public static class IPrincipleExtensions
    {
        /// <summary>
        /// Will check the current type this principle represents whether or not there is a claim that currently exists.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="claimValue"></param>
        /// <returns></returns>
        public static bool HasClaim(this IPrincipal user, string claimValue)
        {
            // A null or non-claims principal returns false. The match is on value alone, across
            // every claim type.
            if (!(user is ClaimsPrincipal cp)) return false;
            return cp.HasClaim(m => m.Value == claimValue);
        }

        /// <summary>
        /// Returns the value of the claim specified if it exists
        /// </summary>
        /// <param name="user"></param>
        /// <param name="claimType"></param>
        /// <returns></returns>
        public static string GetClaimValue(this IPrincipal user, string claimType)
        {
            // Only the first matching claim is used. A missing claim, a null user or a non-claims
            // principal all give an empty string, never null.
            var retClaim = (user as ClaimsPrincipal)?.FindFirst(claimType);
            return retClaim != null ? retClaim.Value : "";
        }

        /// <summary>
        /// Returns the user's id from a variety of claims (sub will be checked first - typically returned from IDSvr)
        /// this value will not be set if a user was just created from a new IPrincipal
        /// </summary>
        /// <returns></returns>
        public static string GetUserId(this IPrincipal user, string specificClaimType = null)
        {
            // A given claim type is checked alone, with no fallback to sub or nameidentifier.
            if (!string.IsNullOrEmpty(specificClaimType)) return user.GetClaimValue(specificClaimType);

            var retVal = user.GetClaimValue("sub");
            if (string.IsNullOrEmpty(retVal)) retVal = user.GetClaimValue("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier");

            // Empty string when neither claim exists.
            return retVal;
        }
    }
}
