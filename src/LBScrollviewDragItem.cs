/*
 * Forwards NGUI press and drag events on this item to the nearest LBScrollview above it, so
 * dragging an item drives its scroll view.
 */
using UnityEngine;

public class LBScrollviewDragItem : MonoBehaviour {

    public LBScrollview ScrollView;

    void Start() {
        ScrollView = FindScrollView(gameObject);
    }

    void OnPress(bool pressed) {
        if(ScrollView) {
            ScrollView.Press(pressed);
        }
    }

    void OnDrag(Vector2 delta) {
        if(ScrollView) {
            ScrollView.Drag();
        }
    }

    LBScrollview FindScrollView(GameObject go) { 
        LBScrollview sv = null;
        // The search starts at the parent and stops at the first match; with no match, events are
        // ignored.
        for(Transform t = go.transform.parent; t != null && sv == null; t = t.parent) {
            sv = t.gameObject.GetComponent<LBScrollview>();
        }

        return sv;
    }
}
