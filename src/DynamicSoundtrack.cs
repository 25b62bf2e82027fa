using UnityEngine;
using System.Collections;

/// <summary>
/// Layered music: on every measure each enabled layer may start a random clip. Number keys 0 to 4
/// toggle the layers.
/// </summary>
public class DynamicSoundtrack : MonoBehaviour
{
    public static int Bpm { get; private set; }
    /// <summary>
    /// One measure is four beats (4 * 60 s / Bpm), so at 100 BPM it lasts 2.4 s.
    /// </summary>
    public static float MeasureLength { get { return 240.0f / DynamicSoundtrack.Bpm; } }

    // A track layer contains clips, which get played back once per measure change. The clips are played probabilistically
    class TrackLayer
    {
        public bool Enabled { get; set; }

        private AudioClip[] clips;
        private int measuresTilUpdate;
        private int probability;

        /// <summary>
        /// Two sources per layer, so a new clip can start while the previous one is still ringing
        /// out.
        /// </summary>
        private AudioSource[] sources = new AudioSource[2];

        public TrackLayer(string[] names, int playbackProbability)
        {
            Enabled = false;
            // Random.Range(0, p) with integer arguments returns 0 whenever p is 0 or 1, so those
            // values mean the clip plays every measure; p = 4 gives roughly a one-in-four chance.
            this.probability = Mathf.Max(0, playbackProbability);

            // loading stuff
            clips = new AudioClip[names.Length];
            for (int i = 0; i < clips.Length; ++i)
                clips[i] = Resources.Load(names[i]) as AudioClip;

            // initialize sources
            for (int i = 0; i < sources.Length; ++i)
            {
                AudioSource aSource = (new GameObject()).AddComponent<AudioSource>();
                aSource.name = "Layer";
                // Requires GameManager.Instance to exist before this constructor runs.
                aSource.transform.parent = GameManager.Instance.transform;
                sources[i] = aSource;
            }
        }

        // get a not currently playing AudioSource
        private AudioSource GetSource()
        {
            for (int i = 0; i < sources.Length; ++i)
            {
                if (sources[i].isPlaying == false)
                    return sources[i];
            }

            // couldn't find a free source
            return null;
        }

        public void Update()
        {
            measuresTilUpdate--;
            // The count is clamped at 0, so a layer that stays disabled or loses the roll checks
            // again on every following measure.
            measuresTilUpdate = Mathf.Max(0, measuresTilUpdate);

            // time to see if we're changing the measure, only change if enabled and by probability
            if (measuresTilUpdate == 0 && Enabled && Random.Range(0, probability) == 0)
            {                
                AudioSource source = GetSource();
                source.SetRandomClip(clips);
                source.Play();

                // reset timer, so timing between measure switches is proper
                this.measuresTilUpdate = (int)Mathf.Ceil(source.clip.length / MeasureLength);
            }
        }
    };

    private TrackLayer[] layers;

    // Use this for initialization
    void Awake()
    {
        // Bpm must be set before the coroutine starts, because MeasureLength divides by it.
        DynamicSoundtrack.Bpm = 100;

        string[] names = { "base_track", "layer_a", "layer_b", "layer_c", "layer_d" };
        layers = new TrackLayer[names.Length];
        for (int i = 0; i < layers.Length; ++i)
            layers[i] = new TrackLayer(new string[] { names[i] }, 0);

        // update layers on measure change
        StartCoroutine(UpdateLayers());
    }

    // Update is called once per frame
    void Update()
    {
        // check to see if player is toggling a layer
        for (int i = 0; i < layers.Length; ++i)
            if (Input.GetKeyDown(i.ToString()))
                layers[i].Enabled = !layers[i].Enabled;
    }

    // Coroutine to update layers once, called once per measure update
    private IEnumerator UpdateLayers()
    {
        while (true)
        {
            foreach (TrackLayer t in layers) t.Update();
            // The first check happens immediately and then repeats once per measure; a change to
            // Bpm affects the next wait.
            yield return new WaitForSeconds(MeasureLength);
        }
    }
}
