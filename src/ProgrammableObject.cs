/*
 * Makes a scene object programmable: a NodeContext screen built from scriptName and inventory runs
 * its program. After each run, PostExecution eases the transform, trigger state, colour and
 * material toward the targets in ProgrammableValues. The first Awake builds a shared unindexed
 * mesh, and Start hands it to the registered objects. Each LateUpdate drives a noise glitch only
 * while the object is visible in the main or active portal view, and it lets the program run only
 * within 100 units of the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgrammableObject : RayGameObject
{
    /// <summary>
    /// Objects waiting for the shared mesh; a Start empties the list.
    /// </summary>
    static List<ProgrammableObject> Objects = new List<ProgrammableObject>();
    static public Mesh ObjectMesh { get; private set; }


    public string scriptName = string.Empty;
    /// <summary>
    /// The nodes offered to the screen; when fullInventory is set, null is passed instead.
    /// </summary>
    public NodeImpl[] inventory = new NodeImpl[0];
    public bool fullInventory = false;

    /// <summary>
    /// resetPosition sends the target position home when a program is removed; lockScale stops
    /// PostExecution from changing the scale.
    /// </summary>
    public bool resetPosition = true;
    public bool lockScale = false;

    public bool Active { get; private set; }
    NodeContext screen;
    public NodeContext Screen
    {
        get
        {
            return screen;
        }
    }

    /// <summary>
    /// Lets _Scale be zeroed once when the object leaves view, instead of every frame.
    /// </summary>
    bool visibleLastFrame = false;
    bool inRange = false;

    /// <summary>
    /// Gives each object its own row of Perlin noise.
    /// </summary>
    float glitchSeed;

    public string Program
    {
        get;
        private set;
    }

    static Material[] mats = null;

    /// <summary>
    /// An empty name is ignored; otherwise the screen is replaced and the object is tagged
    /// Programmable. Unlike Start, functions is passed exactly as given.
    /// </summary>
    public void ApplyProgram(string name, NodeImpl[] functions)
    {
        if (name == string.Empty)
        {
            return;
        }
        Program = name;
        ScreenManager.Instance.Remove(transform);
        screen = ScreenManager.CreateScreen(transform, Program, functions);
        gameObject.tag = "Programmable";
        Active = true;
    }

    /// <summary>
    /// Program is cleared even when the object is inactive. The rest runs only if a program was
    /// applied, and it sends the targets back to the initial values so that PostExecution eases the
    /// object home.
    /// </summary>
    public void RemoveProgram()
    {
        Program = string.Empty;
        if (Active)
        {
            ScreenManager.Instance.Remove(transform);
            if (resetPosition)
            {
                values.TargetPosition = values.InitialPosition;
            }
            values.TargetScale = values.InitialScale;
            // The target too, or the next PostExecution would set the program's trigger state again.
            this.collider.isTrigger = values.TargetTrigger = values.InitiallyATrigger;
            gameObject.tag = "Untagged";
            Active = false;
        }
    }

    void Awake()
    {
        Objects.Add(this);

        if (mats == null)
        {
            // Index 1 is chosen while alpha is below 0.95, as set in PostExecution.
            mats = new Material[2] { Resources.Load("glitch_mat") as Material,  Resources.Load("glitch_alpha_mat") as Material };
        }

        // Built once from the first object's mesh, whose uv2 it reads; later objects receive this
        // mesh regardless of their own.
        if (!ObjectMesh)
        {
            List<Vector3> verts = new List<Vector3>();
            List<Vector2> uv1s = new List<Vector2>();
            List<Vector2> uv2s = new List<Vector2>();
            List<int> indecies = new List<int>();

            Mesh mesh = GetComponent<MeshFilter>().mesh;
            // Unindexes the mesh so each triangle gets three new vertices; the third triangle (i =
            // 6) becomes vertices 6, 7 and 8. Each vertex's uv holds its new index in x and a
            // random value per triangle in y, and uv2 is copied from the source.
            for(int i = 0; i < mesh.triangles.Length; i += 3)
            { 
                int idx0 = mesh.triangles[i + 0];
                int idx1 = mesh.triangles[i + 1];
                int idx2 = mesh.triangles[i + 2];

                verts.Add(mesh.vertices[idx0]);
                verts.Add(mesh.vertices[idx1]);
                verts.Add(mesh.vertices[idx2]);

                float currentUV = Random.value;

                uv1s.Add(new Vector2(verts.Count - 3, currentUV));
                uv1s.Add(new Vector2(verts.Count - 2, currentUV));
                uv1s.Add(new Vector2(verts.Count - 1, currentUV));

                uv2s.Add(mesh.uv2[idx0]);
                uv2s.Add(mesh.uv2[idx1]);
                uv2s.Add(mesh.uv2[idx2]);

                indecies.Add(verts.Count - 3);
                indecies.Add(verts.Count - 2);
                indecies.Add(verts.Count - 1);
            }

            ObjectMesh = new Mesh();
            ObjectMesh.name = "CubeNoIndex";
            ObjectMesh.vertices = verts.ToArray();
            ObjectMesh.uv = uv1s.ToArray();
            ObjectMesh.uv2 = uv2s.ToArray();
            ObjectMesh.triangles = indecies.ToArray();
            // No vertex is shared, so each triangle gets flat normals.
            ObjectMesh.RecalculateNormals();
        }
    }

    public override void Start()
    {
        base.Start();

        glitchSeed = Random.Range(-1.0f, 1.0f);

        // Any Start that finds the list non-empty gives every listed object the shared mesh and
        // empties the list, so each object is handled once.
        if (Objects.Count > 0)
        {
            foreach (var obj in Objects)
            {
                obj.GetComponent<MeshFilter>().mesh = ObjectMesh;
            }
            Objects.Clear();
        }

        // Added here, so the initial values are captured at Start.
        values = gameObject.AddComponent<ProgrammableValues>();
        values.SetPostExecutionDelegate(PostExecution);

        Program = scriptName;

        // A random tint within the first quarter of the way from red to pink, fully opaque.
        originalColor = Color.Lerp(GameColors.Red, GameColors.Pink, Random.value * 0.25f);
        originalColor.a = 1.0f;
        Active = Program != string.Empty;
        renderer.material.color = Active ? originalColor : GameColors.White;

        if (Active)
        {
            screen = ScreenManager.CreateScreen(transform, scriptName, fullInventory ? null : inventory);
        }
    }

    /// <summary>
    /// Paused while any screen is open.
    /// </summary>
    void Update()
    {
        Paused = ScreenManager.AnyActive();
    }

    void LateUpdate()
    {
        if (PlayerController.PlayerExists())
        {
            // Checks the main camera and the active portal's camera; both results are forced false
            // beyond 100 units or when no program is applied.
            bool isVisible = MainCamera.Instance != null ? renderer.IsWithinFrustrum(MainCamera.Instance.View) : false;
            bool isVisibleInPortal = Portal.ActiveView != null ? renderer.IsWithinFrustrum(Portal.ActiveView.camera) : false;

            Vector3 point = PlayerController.GetPlayer().position;
            Vector3 colliderClosestPoint = collider.ClosestPointOnBounds(point);
            float dist = Vector3.Distance(colliderClosestPoint, point);

            if (dist > 100 || !Active)
            {
                isVisible = false;
                isVisibleInPortal = false;
            }

            if (isVisible || isVisibleInPortal)
            {
                Glitch();
                visibleLastFrame = true;
            }
            else
            {
                // Resets _Scale once after the object leaves view.
                if (visibleLastFrame)
                {
                    renderer.material.SetVector("_Scale", Vector4.zero);
                    visibleLastFrame = false;
                }
            }

            // The program runs only within 100 units of the player.
            inRange = dist < 100;
            if (screen != null)
                screen.Running = inRange;
        }


        if (!ScreenManager.AnyActive())
        {
            // Noise at or below 0.75 is zeroed, so _Noise is non-zero only in its upper peaks, and
            // it is updated only while no screen is open.
            float curNoise = Mathf.PerlinNoise(glitchSeed * 10.0f, Time.time * 6.0f);
            renderer.material.SetFloat("_Noise", curNoise > 0.75f ? curNoise : 0.0f);
        }
    }

    float lastMagnitude;
    float magnitudeOfGlitch;
    float magnitudeOffset;
    /// <summary>
    /// Uses the same thresholded noise, forced to 0 while a screen is open, and halves the gap to
    /// it on each call: from 0 toward 0.8 it goes 0.4, then 0.6. _Scale is localScale times
    /// (smoothed value * 0.125 + magnitudeOffset).
    /// </summary>
    void Glitch()
    {
        float noise = Mathf.PerlinNoise(glitchSeed * 10.0f, Time.time * 6.0f);
        noise = noise < 0.75f ? 0.0f : noise;

        float value = ScreenManager.AnyActive() ? 0.0f : Mathf.Max(0, noise);

        lastMagnitude = magnitudeOfGlitch;
        magnitudeOfGlitch = Mathf.Lerp(magnitudeOfGlitch, value, 0.5f);

        float mag = magnitudeOfGlitch * 0.125f + magnitudeOffset;

        Vector4 factors = Vector4.zero;
        factors.x = transform.localScale.x * mag;
        factors.y = transform.localScale.y * mag;
        factors.z = transform.localScale.z * mag;

        renderer.material.SetVector("_Scale", factors);
    }

    int matId = 0;

    ProgrammableValues values;

    Color originalColor = Color.red;
    /// <summary>
    /// Opens the screen on alt-click only with a program applied and running, which means the
    /// player is within 100 units.
    /// </summary>
    public override void OnRayMouseOver()
    {
        if (Active && GamePad.AltClickKey && screen.Running)
        {
            ScreenManager.MakeActive(screen);
        }
    }

    /// <summary>
    /// Allows one scale sound per change, and is re-armed once the scale stops changing.
    /// </summary>
    bool canPlayScaleSfx = true;

    void PostExecution()
    {
        GetComponent<OnCollisionInfo>().Reset();

        // Scale eases 20% toward the target and never goes below 1 on any axis; 1 toward 3 gives
        // 1.4. lockScale makes the factor 0, which holds the scale.
        Vector3 finalScale = Vector3.Lerp(transform.localScale, Vector3.Max(Vector3.one, values.TargetScale), lockScale ? 0.0f : 0.2f);
        if (transform.localScale != finalScale)
        {
            if (canPlayScaleSfx)
            {
                // Compares overall size by magnitude to pick the up or down sound.
                if (transform.localScale.magnitude < finalScale.magnitude)
                {
                    AudioManager.Instance.scaleUp.Play3d(collider);
                }
                else
                {
                    AudioManager.Instance.scaleDown.Play3d(collider);
                }

                canPlayScaleSfx = false;
            }
        }
        else
        {
            canPlayScaleSfx = true;
        }

        transform.SetLocalScale(finalScale);
        transform.SetPosition(Vector3.Lerp(transform.position, values.TargetPosition, 0.2f));
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(values.TargetRotation), 0.2f);

        // The sounds play in the run where the trigger state flips, before the new state is
        // applied below.
        if (!collider.isTrigger && values.TargetTrigger)
        {
            AudioManager.Instance.disableCollisions.Play3d(collider);
        }
        if (collider.isTrigger && !values.TargetTrigger)
        {
            AudioManager.Instance.enableCollisions.Play3d(collider);
        }

        collider.isTrigger = values.TargetTrigger;

        // A raycast hit raises magnitudeOffset to 0.25, and it then decays by 20% per run, adding
        // briefly to the glitch.
        if (values.HitByRaycast)
        {
            values.HitByRaycast = false;
            magnitudeOffset = 0.25f;
        }
        magnitudeOffset = Mathf.Lerp(magnitudeOffset, 0.0f, 0.2f);

        // The colour eases toward its original tint with a program, or toward white without one.
        // Alpha eases separately, toward 0.25 for triggers and toward 1 otherwise.
        Color color = renderer.material.color;
        float currentAlpha = color.a;
        Color targetColor = Active ? originalColor : GameColors.White;
        color = Color.Lerp(color, targetColor, 0.2f);
        color.a = Mathf.Lerp(currentAlpha, collider.isTrigger ? 0.25f : 1.0f, 0.2f);

        // Alpha below 0.95 selects mats[1]; the material is swapped only when the index changes.
        int newMatId = color.a < 0.95f ? 1 : 0;
        if (matId != newMatId)
        {
            matId = newMatId;
            renderer.material = mats[newMatId];
        }

        // Writes the colour only when it differs.
        if (renderer.material.color != color)
        {
            renderer.material.color = color;
        }
    }

    /// <summary>
    /// While this object's screen is open, draws a wire box with GL lines in object space, 0.525
    /// from the centre on each axis.
    /// </summary>
    void OnRenderObject()
    {
        if (ScreenManager.IsActive(screen))
        {
            Material mat = Resources.Load("tile_line_mat") as Material;
            mat.SetPass(0);

            GL.PushMatrix();
            GL.MultMatrix(transform.localToWorldMatrix);
            GL.Begin(GL.LINES);

            // The corners of the z = +0.525 face; the four pairs below are that face's edges.
            Vector3 first = new Vector3(0.525f, 0.525f, 0.525f);
            Vector3 second = new Vector3(0.525f, -0.525f, 0.525f);
            Vector3 third = new Vector3(-0.525f, 0.525f, 0.525f);
            Vector3 fourth = new Vector3(-0.525f, -0.525f, 0.525f);

            // front face
            GL.Vertex3(first.x, first.y, first.z);
            GL.Vertex3(third.x, third.y, third.z);
            GL.Vertex3(second.x, second.y, second.z);
            GL.Vertex3(fourth.x, fourth.y, fourth.z);
            GL.Vertex3(first.x, first.y, first.z);
            GL.Vertex3(second.x, second.y, second.z);
            GL.Vertex3(third.x, third.y, third.z);
            GL.Vertex3(fourth.x, fourth.y, fourth.z);

            // The same corners moved to the back face.
            first.z = second.z = third.z = fourth.z = -0.525f;

            // back face
            GL.Vertex3(first.x, first.y, first.z);
            GL.Vertex3(third.x, third.y, third.z);
            GL.Vertex3(second.x, second.y, second.z);
            GL.Vertex3(fourth.x, fourth.y, fourth.z);
            GL.Vertex3(first.x, first.y, first.z);
            GL.Vertex3(second.x, second.y, second.z);
            GL.Vertex3(third.x, third.y, third.z);
            GL.Vertex3(fourth.x, fourth.y, fourth.z);

            // edges between the faces
            GL.Vertex3(third.x, third.y, third.z);
            GL.Vertex3(third.x, third.y, -third.z);
            GL.Vertex3(fourth.x, fourth.y, fourth.z);
            GL.Vertex3(fourth.x, fourth.y, -fourth.z);
            GL.Vertex3(first.x, first.y, first.z);
            GL.Vertex3(first.x, first.y, -first.z);
            GL.Vertex3(second.x, second.y, second.z);
            GL.Vertex3(second.x, second.y, -second.z);

            GL.End();
            GL.PopMatrix();
        }
    }
}
