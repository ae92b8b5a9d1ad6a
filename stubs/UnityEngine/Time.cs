// Stand-in for Unity's engine (UnityEngine): Time. Each Engine.Step is one frame of 0.02 s with one
// fixed step, so time advances 0.02 per frame and deltaTime is always 0.02.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Seconds since the start: 0.02 times the frames stepped.</summary>
        public static float time
        {
            get { return (float)Engine.CoreTime; }
        }

        public static float deltaTime
        {
            get { return Engine.DeltaTime; }
        }
    }
}
