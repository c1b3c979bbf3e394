// J44: library components with no code entry point: LBIK's CCD chain and angle limit, WJUtils' deep lookup, WJAction's dialog scaling, LBPathMove.
using Holoville.HOTween.Path;
using LBIK;
using UnityEngine;
using Xunit;

public class LibraryTests : SceneTest
{
    /// <summary>
    /// Adds a child at a local offset; the arm below puts the shoulder at the origin, the elbow at
    /// x 1 and the hand at x 2, two links of length 1, so the hand reaches at most 2 from the
    /// shoulder.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 local)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = local;
        return go;
    }

    [Fact]
    public void AnIKChainReachesAReachableTargetAndItsLimitedJointStaysInItsCone()
    {
        GameObject root = new GameObject("Shoulder");
        GameObject elbow = Child(root, "Elbow", Vector3.right);
        GameObject hand = Child(elbow, "Hand", Vector3.right);
        // With axis x and limit 45, the test expects the elbow's local rotation to stay within
        // about 45 degrees of rest.
        RotationLimitAngle limit = elbow.AddComponent<RotationLimitAngle>();
        limit.axis = Vector3.right;
        limit.limit = 45;
        GameObject target = new GameObject("Target");
        // Traced: the target is sqrt(1.5² + 1.2²) ≈ 1.92 from the shoulder, inside the reach of 2,
        // and the law of cosines gives an inner elbow angle of about 148 degrees.
        target.transform.position = new Vector3(1.5f, 1.2f, 0);   // needs a bend of 32 degrees at the elbow
        IKCCD ik = new GameObject("IK").AddComponent<IKCCD>();
        ik.Bones = new[] { new Bone { Trans = root.transform }, new Bone { Trans = elbow.transform }, new Bone { Trans = hand.transform } };
        ik.IKTailTarget = target.transform;
        ik.IterationNum = 20;

        Run(3 * Frame);
        Assert.True((hand.transform.position - target.transform.position).magnitude < 0.01f);

        // Traced: the distance is sqrt(0.25 + 1.44) = 1.3, which gives an inner angle near 81
        // degrees; the bend is past the limit, so the hand is expected to stop short of the
        // target.
        target.transform.position = new Vector3(0.5f, 1.2f, 0);   // would need 99 degrees
        Run(3 * Frame);
        // The range 40 to 45.5 leaves room for the solver to settle just under, or slightly over,
        // the 45 degree cone.
        Assert.InRange(Quaternion.Angle(Quaternion.identity, elbow.transform.localRotation), 40f, 45.5f);
        Assert.True((hand.transform.position - target.transform.position).magnitude > 0.1f);

        limit.limit = 0;   // a hinge: the swing goes and the twist about the axis stays
        limit.twistLimit = 90;
        // A 30 degree swing about z composed with a 40 degree twist about the limit axis; the
        // twist is inside the twistLimit of 90, so only the swing is expected to be removed.
        elbow.transform.localRotation = Quaternion.AngleAxis(30, Vector3.forward) * Quaternion.AngleAxis(40, Vector3.right);
        limit.Apply();
        Assert.True(Quaternion.Angle(Quaternion.AngleAxis(40, Vector3.right), elbow.transform.localRotation) < 0.1f);
    }

    [Fact]
    public void WJActionShowsADialogBackToItsScaleAndHidesItToATenthThenCallsBack()
    {
        GameObject dialog = new GameObject("Dialog");
        dialog.transform.localScale = Vector3.one * 2;
        dialog.SetActive(false);
        GameObject shown = null, hidden = null;

        WJAction.ActionShowDialog(dialog, WJAction.DialogAnimationType.Scale, go => shown = go);
        Assert.True(dialog.activeSelf);
        // The dialog appears at 0.3 of its scale (0.6 of 2) and grows back to 2 within 0.5 s, when
        // the callback gets the dialog itself.
        Assert.Equal(0.6f, dialog.transform.localScale.x, 3);
        Run(0.5f);
        Assert.Equal(2f, dialog.transform.localScale.x, 3);
        Assert.Same(dialog, shown);

        WJAction.ActionHideDialog(dialog, WJAction.DialogAnimationType.ScaleEaseBack, go => hidden = go);
        Run(0.5f);
        // Once hidden, it ends at a tenth of its shown scale, 0.2, and is deactivated by the time
        // the callback runs.
        Assert.Equal(0.2f, dialog.transform.localScale.x, 3);
        Assert.False(dialog.activeSelf);
        Assert.Same(dialog, hidden);

        WJAction.ActionShowDialog(dialog, WJAction.DialogAnimationType.Scale);   // shown again, and hidden and shown half way
        Run(0.5f);
        Assert.Equal(2f, dialog.transform.localScale.x, 3);
        WJAction.ActionHideDialog(dialog, WJAction.DialogAnimationType.Scale);
        // The hide is cut off after 0.3 s; the next show is still expected to end at the original
        // scale 2, not at the partly shrunk one.
        Run(0.3f);
        WJAction.ActionShowDialog(dialog, WJAction.DialogAnimationType.Scale);
        Run(0.5f);
        Assert.Equal(2f, dialog.transform.localScale.x, 3);
    }

    [Fact]
    public void LBPathMoveRunsAlongItsPathFacingTheWayItGoesAndLoopsWhenAsked()
    {
        GameObject car = new GameObject("Car");
        LBPathMove move = car.AddComponent<LBPathMove>();
        // The HOPath is read without being added, so adding LBPathMove brings one with it; its two
        // points run along +x at z 2.
        car.GetComponent<HOPath>().points = new[] { new Vector3(0, 0, 2), new Vector3(2, 0, 2) };
        move.Duration = 1;

        Run(0.5f);
        Assert.True((car.transform.position - new Vector3(0, 0, 2)).magnitude < 0.01f);
        Assert.True((car.transform.forward - Vector3.forward).magnitude < 0.02f);
        // At 1.1 s, past the 1 s duration, the car stands on the last point and faces +x, the
        // direction of travel from the first point to the second.
        Run(0.6f);
        Assert.True((car.transform.position - new Vector3(2, 0, 2)).magnitude < 0.01f);
        Assert.True((car.transform.forward - Vector3.right).magnitude < 0.02f);

        move.IsLoop = true;
        Run(0.5f);
        // With looping on, half a duration later the car is expected back on the first point.
        Assert.True((car.transform.position - new Vector3(0, 0, 2)).magnitude < 0.01f);
    }

    [Fact]
    public void LBMeshCutterPutsTheCutPointOfACornerLyingOnThePlaneAtThatCorner()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(-1, 2, 0) };   // the first on the plane x = 0
        mesh.uv = new[] { new Vector2(0.5f, 0), Vector2.one, new Vector2(0, 1) };
        mesh.triangles = new[] { 0, 1, 2 };
        Mesh behind, front;
        // The plane has normal +x through the origin: the second corner lies in front at x 1, the
        // third behind at x -1, and the first on the plane.
        new LBMeshCutter().CutMesh(mesh, new Plane(Vector3.right, Vector3.zero), out behind, out front, Vector2.zero, Vector2.one, true, true);
        Assert.Equal(new Vector3(0, 1, 0), behind.vertices[2]);   // the cut point on the edge from the first corner
        // The edge starts on the plane, so its cut point lies at fraction 0 along it and takes the
        // first corner's uv unchanged.
        Assert.Equal(new Vector2(0.5f, 0), behind.uv[2]);
    }
}
