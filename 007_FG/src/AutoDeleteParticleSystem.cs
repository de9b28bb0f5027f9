using UnityEngine;
using MIVAREX.Utility;
/// <summary>
/// 指定のparticleSystemを使い終わったらDeleteする
/// 本来ならParticleSystemのRetireで良い感じだけど、今はスクリプトでリタイアさせてるので、こちらを使うこと
/// </summary>
public class AutoDeleteParticleSystem : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _pPS = null;

    // Start is called before the first frame update
    void Start()
    {
        GDbg.assert(_pPS != null);
        if(_pPS != null)
        {
            // The object is removed after the main duration, so particles that are still alive
            // after that are cut off.
            Destroy(this.gameObject, _pPS.main.duration);
        }
    }

}
