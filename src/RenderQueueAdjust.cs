/*
 * Sets the render queue of every material on an object and all its descendants. It runs every
 * frame in edit and play mode, or just once in play mode when RunOnlyOnce is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQueueAdjust : MonoBehaviour
{
	public bool	RunOnlyOnce	= false;
    public bool IsMultiMat = false;
    public int RenderQueue = 3000;

    void Start()
    {
        // Called from Start so the queue is already set before the first Update.
        Update();
    }

    void Update()
	{
		SetRenderQueue(gameObject);

		// Optionally disable the script after it has run
		if (RunOnlyOnce &&  Application.isPlaying) {
			enabled = false;
		}
    }

    protected void SetRenderQueue(GameObject go)
    {
        Renderer goRenderer = go.renderer;
        // IsMultiMat walks every material slot, otherwise only the first shared material is
        // changed. Because shared materials are edited, every renderer using the same material
        // gets this queue too.
        if (IsMultiMat)
        {
            if (goRenderer != null)
            {
                if (goRenderer.sharedMaterials != null)
                {
                    for (int i = 0; i < goRenderer.sharedMaterials.Length; i++)
                    {
                        if (goRenderer.sharedMaterials[i] != null)
                        {
                            goRenderer.sharedMaterials[i].renderQueue = RenderQueue;
                        }
                    }
                }
            }
        }
        else
        {
            if (goRenderer != null)
            {
                if (goRenderer.sharedMaterial != null)
                {
                    goRenderer.sharedMaterial.renderQueue = RenderQueue;
                }
            }
        }

        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetRenderQueue(go.transform.GetChild(i).gameObject);
        }
    }
}
