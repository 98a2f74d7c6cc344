/*
 * Loads a bullet definition embedded in this assembly as a manifest resource and returns the
 * Bullet that BulletFileParser builds from it with Parse(true).
 */
using System.Linq;
using System.Reflection;
using Melvalio.Shared.Models;

namespace Melvalio.Shared
{
    public class BcBulletHelper
    {
        public Bullet GetBcBullet(string dragFunction)
        {
            var assembly = typeof(BcBulletHelper).GetTypeInfo().Assembly;
            var resourceNames = assembly.GetManifestResourceNames();

            // Takes the first resource name containing dragFunction as a substring; if none
            // matches, a null name reaches GetManifestResourceStream, which throws
            // ArgumentNullException.
            var bulletFileParser = new BulletFileParser(new System.IO.StreamReader(assembly.GetManifestResourceStream(resourceNames.FirstOrDefault(m => m.Contains(dragFunction)))).ReadToEnd(), dragFunction);
            return bulletFileParser.Parse(true).Bullet;
        }
    }
}
