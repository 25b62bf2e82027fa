/*
 * No-input Number node that outputs 1 on the evaluation where its accumulated time reaches one
 * second, and 0 otherwise.
 */
using UnityEngine;
public class PulseImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new PulseNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Number;
        Init(null, connectors, result);
    }
}
public class PulseNode : Script.Node
{
    private float elapsed;
    public PulseNode() { name = "pulse"; }
    protected override object Impl()
    {
        result = 0f;
        // Adds the fixed timestep on each call, so the period is counted in evaluations times
        // fixedDeltaTime, not real time.
        elapsed += Time.fixedDeltaTime;
        if (elapsed >= 1.0f) {
            // Resetting to 0 instead of subtracting 1 drops any overshoot past one second.
            elapsed = 0.0f;
            result = 1.0f;
        }
        return 0;
    }
}
