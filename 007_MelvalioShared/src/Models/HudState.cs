/*
 * Holds the selected list indexes for two HUD displays.
 */
namespace Melvalio.Shared.Models
{
    public class HudState
    {
        public int FourDofHudSelectedIndex { get; set; }

        public int BcHudSelectedIndex { get; set; }
    }
}
