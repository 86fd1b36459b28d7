namespace OpenGameEngine.Audio
{
    /// <summary>
    /// A sound that a game object plays.
    /// </summary>
    public class AudioPlayer
    {
    }
}
