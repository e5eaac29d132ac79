/*
 * A menu subclass whose Show, Draw and Update overrides only call the base CMenu versions and add
 * nothing of their own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
    public class CMenuBASE:CMenu
    {
        public override void Show()
        {
            base.Show();
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
