/*
 * Wraps a ParticleSystem for pooled effects. GameManager plays it after taking it from EffectPool,
 * and Update hands it back to that pool once no particle is alive.
 */
using UnityEngine;
namespace com.SoltaRix.gang {
    public class ParticleEffect : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem m_ParticleSystem;

        public void PlayParticle()
        {
            if (m_ParticleSystem == null)
            {
                m_ParticleSystem = GetComponent<ParticleSystem>();
            }
            m_ParticleSystem.Play();
        }

        public void StopParticle()
        {
            if (m_ParticleSystem == null)
            {
                m_ParticleSystem = GetComponent<ParticleSystem>();
            }
            m_ParticleSystem.Stop();
        }

        private void Update() {
            // IsAlive turns false only after emission ends and the last particle dies.
            if(!m_ParticleSystem.IsAlive()) {
                StopParticle();
                GameManager.Instance.EffectPool.RecycleItem(this);
            }
        }
    }
}
