/*
 * Fixed title and body text for a first-use dialog that prompts the user to create a HUD.
 */
namespace Melvalio.Shared.Helpers
{
    public class HudScreenHelper
    {
        public const string ModalTitle = "Multi Hud";
        public const string ModalBody = "This is your first time using Multi-HUD, Click the \"+\" button to create a new HUD.";
    }
}
