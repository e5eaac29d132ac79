// Stand-in for the console's gamer sign-in (XNA GamerServices): nobody is ever signed in on this
// PC, so every player's entry is null. GamerServicesComponent attaches the controller stand-in.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

        public string Gamertag { get; set; }
    }

    public class SignedInGamer : Gamer
    {
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; set; }
    }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
            // MonoGame has initialised SDL by now, and it takes in the new controller when the game
            // initializes.
            VirtualController.Attach();
        }
    }
}
