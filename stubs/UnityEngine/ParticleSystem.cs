// Stand-in for Unity's engine (UnityEngine): ParticleSystem with no particles; Play does nothing
// and the main module holds the duration.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float m_Duration = 5f;

        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration
            {
                get { return m_System.m_Duration; }
                set { m_System.m_Duration = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
        }
    }
}
