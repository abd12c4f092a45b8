/*
 * Serializable enum of five colormap precision levels, numbered zero through four.
 */
using UnityEngine;

namespace AlpacaSound.RetroPixelPro
{
    [System.Serializable]
    public enum ColormapPrecision
    {
        Low = 0,
        Medium = 1,
        High = 2,
        Overkill = 3,
        StupidOverkill = 4
    };
}
