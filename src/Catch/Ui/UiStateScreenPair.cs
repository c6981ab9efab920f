/*
 * One entry in the manager's screen stack: the requested state and its instantiated screen.
 */
using UnityEngine;

namespace Catch.Ui
{
    public class UiStateScreenPair
    {
        public UiState state;
        public UiScreen screen;
    }

}
