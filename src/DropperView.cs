/*
 * Draws a connector's line each frame and, while attached and locked, briefly shows a padlock at
 * the line's midpoint; ShowLock starts a half-second timer that LateUpdate counts down.
 */
using UnityEngine;

public class DropperView : ConnectorView<DropperModel, DropperController>
{
	private Renderer padlock;

	private float lockTimer = 0f;

	public void ShowLock()
	{
		lockTimer = 0.5f;
	}

	public override void Start()
	{
		base.Start();
		padlock = transform.FindChild("lock").renderer;
		Context.AddItem(padlock, NodeObjectType.Node);
	}

	public override void Update()
	{
		base.Update();
	}

	public override void LateUpdate()
	{
		base.LateUpdate();

		var hasTarget = Model.Target != null;

		var start = transform.position;
		var end = hasTarget ? Model.Target.transform.position : transform.position;

		// Unattached, end equals start, and the hidden padlock rests on the connector itself.
		var lockVisible = hasTarget ? lockTimer > 0f && Controller.ConnectionLocked : false;
		lockTimer -= Time.deltaTime;
		lockTimer = Mathf.Clamp01(lockTimer);

		padlock.transform.position = lockVisible ? (start + end) * 0.5f : start;
		// Cancels this transform's x scale, e.g. with x scale 0.5 the padlock gets 0.2 / 0.5 *
		// 1.25 = 0.5.
		padlock.transform.localScale = Vector3.one * (0.2f / transform.localScale.x) * 1.25f;
		padlock.enabled = lockVisible;
		padlock.renderer.SetMaterialColor(Model.Show ? Color.black : NodeUtils.GrayedOutColor);

		createLine(start, end);
	}
}
