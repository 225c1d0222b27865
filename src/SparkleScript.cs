using UnityEngine;

public class SparkleScript : MonoBehaviour
{

    ParticleSystem ps;

    // Use this for initialization
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Near-zero time scale means paused; stepping on unscaled time keeps sparkles moving.
        if (Time.timeScale < 0.1f)
        {
            ps.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
