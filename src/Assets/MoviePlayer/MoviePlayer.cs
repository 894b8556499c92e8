/*
 * Plays the named movie full screen over the given colour, with controls hidden and the picture
 * scaled to fill the screen at its aspect ratio.
 */
using System;
using UnityEngine;

[Serializable]
public class MoviePlayer : MonoBehaviour {
    public MoviePlayer()
    {
    }

    public static void PlayMovie(string fileName, Color aColor)
    {
        Debug.Log("PlayMovie: " + fileName);
        Handheld.PlayFullScreenMovie(fileName, aColor, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
    }
}
