/*
 * Derives from ResultPhoto and adds no members or behavior of its own.
 */
using Melvalio.Shared.Models;

namespace Melvalio.Shared
{
    public class LocalResultPhoto : ResultPhoto
    {
        public LocalResultPhoto()
        {
        }
    }
}
