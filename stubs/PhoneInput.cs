// Stand-in for the Windows Phone's touch screen and hardware Back key, which
// MonoGame DesktopGL does not feed on a desktop: a left mouse click is a Tap at
// its position, and the Escape key is the Back button, reported once per press.
// These names in namespace Dominate win over the MonoGame ones the states import.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Dominate
{
    public static class TouchPanel
    {
        static Queue<GestureSample> gestures = new Queue<GestureSample>();
        static ButtonState lastLeftButton = ButtonState.Released;

        public static GestureType EnabledGestures { get; set; }

        public static bool IsGestureAvailable
        {
            get
            {
                MouseState mouse = Mouse.GetState();
                if (mouse.LeftButton == ButtonState.Pressed && lastLeftButton == ButtonState.Released && (EnabledGestures & GestureType.Tap) != 0)
                    gestures.Enqueue(new GestureSample(GestureType.Tap, TimeSpan.Zero, new Vector2(mouse.X, mouse.Y), Vector2.Zero, Vector2.Zero, Vector2.Zero));
                lastLeftButton = mouse.LeftButton;
                return gestures.Count > 0;
            }
        }

        public static GestureSample ReadGesture()
        {
            return gestures.Dequeue();
        }
    }

    public static class GamePad
    {
        static bool escapeWasDown;

        /// <summary>
        /// playerIndex is ignored, so every index reads Escape; MonoGame returns the pad for that
        /// index.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            bool escapeDown = Keyboard.GetState().IsKeyDown(Keys.Escape);
            Buttons pressed = (escapeDown && !escapeWasDown) ? Buttons.Back : 0;
            escapeWasDown = escapeDown;
            return new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(pressed), new GamePadDPad());
        }
    }
}
