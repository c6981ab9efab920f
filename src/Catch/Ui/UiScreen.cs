/*
 * Abstract base for every screen the manager opens; its fields set which shared elements show and
 * where the back button and video are parented, Init runs on every show, and CreatedUiCommand
 * carries the screen's commands.
 */
using UnityEngine;
using System;

namespace Catch.Ui
{

    public abstract class UiScreen : MonoBehaviour
    {

        public UiState state;
        public bool isVideoStreamEnabled;
        public bool isBackEnabled;
        public bool isMyProfileEnabled;
        public bool isNumViewersEnabled;
        public RectTransform parentButtonBack;
        public RectTransform parentVideo;
        public Vector2 scaleVideo;

        public Action<UiCommand> CreatedUiCommand;


        public abstract void Init();

    }

}
