/*
 * A button that drives GameButtonKeyService from pointer enter and leave rather than from clicks.
 * A finger sliding onto it presses its key and sliding off releases it, so one touch can move
 * across the pad.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GBAExtentionLib
{
    using Key = GameButtonKey;

    public class GameButton : Button
    {
        public GameButton()
        {
            // Picks up the standard Button style, because no style of its own is keyed.
            DefaultStyleKey = typeof(Button);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            GameButtonKeyService.GetInstance().PressKey(GameButtonKey);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            GameButtonKeyService.GetInstance().ReleaseKey(GameButtonKey);
        }

        public static readonly DependencyProperty GameButtonKeyProperty =
        DependencyProperty.Register("GameButtonKey", typeof(GameButtonKey), typeof(GameButton),
                                                                      new PropertyMetadata(Key.Null));

        public GameButtonKey GameButtonKey
        {
            get { return (GameButtonKey)GetValue(GameButtonKeyProperty); }
            set { SetValue(GameButtonKeyProperty, value); }
        }
    }
}
