/*
 * A screen whose Init does nothing, leaving its content unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
    public class ScreenVideoFullscreen : UiScreen
    {
        public override void Init()
        {
        }
    }
}
