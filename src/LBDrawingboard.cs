/*
 * Paints a brush texture into a RenderTexture that this object's renderer displays, at the points
 * where rays from the main camera hit this object's own non-convex MeshCollider, and tracks how
 * much of the surface has been painted on a square grid of tiles. Awake builds the blank texture,
 * the render target, the tile grid and the paint material, and Start then clears the canvas.
 * DrawLine feeds screen points to DrawPoint, which turns each point into a ray, then into a
 * clamped UV coordinate, and then into a pixel stamp drawn by RenderToTexture. Each stamp also
 * marks its tile, and IsFinishDraw compares the marked fraction with a threshold. Clear resets the
 * pixels, the tile flags and the count together.
 */
using UnityEngine;

public class LBDrawingboard : MonoBehaviour {

    #region 成员变量
    /// <summary>
    /// Canvas texture, assigned as the renderer's main texture in CreateBoard and released in
    /// OnDestroy.
    /// </summary>
    protected RenderTexture mRenderTexture;
    /// <summary>
    /// Loaded from Resources; it is the fallback brush and the texture drawn over the whole canvas
    /// by ClearTexture.
    /// </summary>
    protected Texture mNoneTexture;
    protected Material mPaintMat;
    /// <summary>
    /// One flag per tile, FillTileNum × FillTileNum in size, row-major with the row taken from the
    /// UV y coordinate.
    /// </summary>
    protected bool[] mFillSign;
    /// <summary>
    /// Number of true entries in mFillSign; DrawPoint and Clear keep the two in step.
    /// </summary>
    protected int mCurFillCount;
    /// <summary>
    /// Size of one tile in UV units, 1/FillTileNum on each axis.
    /// </summary>
    protected Vector2 mTileLocationSize = Vector2.zero;
    #endregion

    #region 成员属性
    public Texture PaintBrush;                              //画刷
    public bool IsSeamless;                                 //是否无缝衔接

    /// <summary>
    /// Centred fraction of UV space that may be painted; 0.9 leaves a 0.05 border on each side.
    /// </summary>
    public Vector2 LimitRange = new Vector2(0.9f, 0.9f);   //绘制范围限定

    /// <summary>
    /// DrawLine reads this as a segment count (Linegap + 1 stamps per line), while the two-point
    /// RenderToTexture reads it as a pixel step.
    /// </summary>
    public int Linegap = 8;         //插值算法 间隔

    //画板设置
    public int TextureWith = 256;
    /// <summary>
    /// Pixel size of the canvas; DrawPoint also uses these values to map UV to pixels, so they must
    /// match the texture created in Awake.
    /// </summary>
    public int TextureHeigth = 256;
    /// <summary>
    /// Read only in CreateFilledSign, so changing it after Awake does not resize the tile grid.
    /// </summary>
    public int FillTileNum = 10;

    /// <summary>
    /// 填充的Shader 默认是LBShader/Draw Texture
    /// </summary>
    public string PaintShader = "LBShader/Draw Texture";

    /// <summary>
    /// 清除相关联的RenderTexture的颜色
    /// </summary>
    public Color ClearColor = new Color(1, 1, 1, 0);
    #endregion
    
    #region 构造析构、初始等

    /// <summary>
    /// mNoneTexture must exist before Start's Clear draws it, and the tile grid and paint material
    /// must exist before the first DrawPoint.
    /// </summary>
    void Awake() {
        CreateNoneTexture();
        CreateBoard();
        CreateFilledSign();
        SetPaintBrushShader(PaintShader);
    }

    void Start() {
        Clear();
    }

    void OnDestroy() {
        // Release frees the GPU surface, and Destroy then removes the Unity object itself.
        mRenderTexture.Release();
        Destroy(mRenderTexture);
        Destroy(mPaintMat);
        mNoneTexture = null;
        mRenderTexture = null;
    }

    /// <summary>
    /// 创建画板填充标记列表
    /// </summary>
    protected void CreateFilledSign() {
        mFillSign = new bool[FillTileNum * FillTileNum];
        for(int i = 0; i < mFillSign.Length; i++) {
            mFillSign[i] = false;
        }
        // With FillTileNum 10, each tile spans 0.1 in UV.
        mTileLocationSize = new Vector2(1.0f / FillTileNum, 1.0f / FillTileNum);
    }
    /// <summary>
    /// 创建空白图片
    /// </summary>
    protected void CreateNoneTexture() {
        // Any brush assigned in the inspector is kept; only a null brush falls back to the blank
        // texture.
        mNoneTexture = Resources.Load<Texture>("Textures/none_texture");
        if(PaintBrush == null) {
            PaintBrush = mNoneTexture;
        }
    }
    /// <summary>
    /// 创建画板
    /// </summary>
    protected void CreateBoard() {
        mRenderTexture = new RenderTexture(TextureWith, TextureHeigth, 16, RenderTextureFormat.ARGB32);
        mRenderTexture.Create();
        // Going through renderer.material gives this object its own material instance, so other
        // objects sharing the asset keep their texture.
        renderer.material.mainTexture = mRenderTexture;
    }
    /// <summary>
    /// 清除RenderTexture的颜色
    /// 用途：恢复设置初始颜色
    /// </summary>
    /// <param name="rtt"></param>
    /// <param name="color"></param>
    protected void ClearTexture(RenderTexture rtt, Color color) {
        // The previously active target is saved and restored so later rendering is not redirected
        // into the canvas.
        RenderTexture rt = RenderTexture.active;
        RenderTexture.active = rtt;
        GL.PushMatrix();
        // Because bottom is the height and top is 0, pixel y grows downward; this is why DrawPoint
        // flips UV y with (1 - y).
        GL.LoadPixelMatrix(0, rtt.width, rtt.height, 0);

        // A temporary material tinted with the clear colour covers the full texture, and it is
        // destroyed right after the single draw.
        Material m = new Material(Shader.Find("LBShader/CoverDest"));
        m.color = color;
        Graphics.DrawTexture(new Rect(0, 0, rtt.width, rtt.height), mNoneTexture, m);
        Destroy(m);

        GL.PopMatrix();
        RenderTexture.active = rt;
    }

    #endregion

    #region 块图绘制

    /// <summary>
    /// 使用块图绘制<see cref="src"/>在 RenderTexture<see cref="dest"/>
    /// 绘制笔刷是<see cref="src"/> 这个参数是颜色
    /// </summary>
    protected void RenderToTexture(RenderTexture dest, Texture src, Vector2 posInPixel, Color color,Vector2 scale) {
        // Draws one stamp centred on posInPixel. For a 64×64 brush with scale (0.5, 0.5), the
        // stamp is 32×32 and its rect starts 16 pixels left of and above the point.
        Vector2 size;           //根据scale计算后对应源图片的rect
        size.x = scale.x * src.width;
        size.y = scale.y * src.height;

        RenderTexture rt = RenderTexture.active;
        // The shared paint material is re-tinted on every call, so its colour is whatever the last
        // stamp used.
        mPaintMat.color = color;
        RenderTexture.active = dest;
        GL.PushMatrix();
        GL.LoadPixelMatrix(0, dest.width, dest.height, 0);
        Graphics.DrawTexture(new Rect(posInPixel.x - size.x / 2, posInPixel.y - size.y / 2, size.x, size.y), src, mPaintMat);
        GL.PopMatrix();
        RenderTexture.active = rt;
    }
    #endregion

    #region 传统图绘制
    /// <summary>
    /// Stamps the brush every Linegap pixels from start toward end. With a length of 20 and Linegap
    /// 8, stamps land at 0, 8 and 16, and the end point is reached only when the length is a
    /// multiple of the step.
    /// </summary>
    protected void RenderToTexture(RenderTexture dest, Texture src, Vector2 posInPixelStart, Vector2 posInPixelEnd, Color color, Vector2 scale) {        
        Vector2 size;
        RenderTexture rt;
        Vector2 direction;
        float lineLength;

        lineLength = (posInPixelEnd - posInPixelStart).magnitude;
        // When start equals end, the length is 0 and the direction is zero, so the loop draws one
        // stamp at the start.
        direction = (posInPixelEnd - posInPixelStart).normalized;

        size.x = scale.x * src.width;
        size.y = scale.y * src.height;

        rt = RenderTexture.active;
        mPaintMat.color = color;
        RenderTexture.active = dest;
        GL.PushMatrix();
        GL.LoadPixelMatrix(0, dest.width, dest.height, 0);
        Vector2 curLocation;      //计算后的当前点在画板上的位置
        for(float i = 0; i <= lineLength; i += Linegap) {
            curLocation = posInPixelStart + direction * i;
            Graphics.DrawTexture(new Rect(curLocation.x - size.x / 2, curLocation.y - size.y / 2, size.x, size.y), src, mPaintMat);
        }
        GL.PopMatrix();

        RenderTexture.active = rt;
    }
    #endregion

    #region 脚本接口函数
    /// <summary>
    /// 设置笔刷所使用的Shader，根据传入的Shader名称，自动创建绘制画布的材质
    /// </summary>
    /// <param name="name"></param>
    public void SetPaintBrushShader(string name) {
        // Any previous paint material is destroyed before a new one is built from the named
        // shader.
        Destroy(mPaintMat);
        mPaintMat = new Material(Shader.Find(name));
    }
    /// <summary>
    /// 绘制线段
    /// </summary>
    /// <param name="screenStartPos"></param>
    /// <param name="screenEndPos"></param>
    /// <param name="color"></param>
    public void DrawLine(Vector3 screenStartPos, Vector3 screenEndPos, Color color, Vector2 scale) {
        Vector3 screenOneOffset;
        Vector3 screenCurPos;
        float lineLenth = (screenStartPos - screenEndPos).magnitude;
        screenOneOffset = (screenEndPos - screenStartPos) / Linegap;
        screenCurPos = screenStartPos;
        for(float i = 0; i <= Linegap; i++) {
            DrawPoint(screenCurPos, color, scale);
            screenCurPos = screenCurPos + screenOneOffset;
        }
    }
    /// <summary>
    /// 根据屏幕坐标绘制点
    /// </summary>
    /// <param name="screenPos"></param>
    /// <returns></returns>
    public bool DrawPoint(Vector3 screenPos, Color color, Vector2 scale) {

        //由屏幕坐标创建射线
        Ray ray;
        // Putting z at the near clip plane makes ScreenToWorldPoint return a point on that plane;
        // the ray runs from the camera position through it.
        Vector3 screenPosInCameraNear = screenPos;
        screenPosInCameraNear.z = Camera.main.nearClipPlane;
        ray = new Ray(Camera.main.transform.position, (Camera.main.ScreenToWorldPoint(screenPosInCameraNear) - Camera.main.transform.position).normalized);

        return DrawPoint(ray, color, scale);
    }
    /// <summary>
    /// 根据射线绘画
    /// </summary>
    public bool DrawPoint(Ray ray, Color color, Vector2 scale) {
        RaycastHit[] hits;
        bool isComplete = false;         //是否绘制完成
        //发射射线检测是否可以绘画
        hits = Physics.RaycastAll(ray);
        for(int i = 0; i < hits.Length; i++) {
            //是网格碰撞体
            MeshCollider mc = hits[i].collider as MeshCollider;

            if(mc != null && mc.gameObject == gameObject && !mc.convex) {
                // Set as soon as this board is hit, before the range test.
                isComplete = true;
                //获取绘制点坐标
                Vector2 pos = hits[i].textureCoord;
                Vector2 limitPosOffset;
                limitPosOffset.x = (1 - LimitRange.x) / 2;
                limitPosOffset.y = (1 - LimitRange.y) / 2;
                const float MARGIN = 0.01f;
                // Clamping pulls hits outside the range onto its edge rather than rejecting them.
                // With LimitRange 0.9 the bounds are [0.06, 0.94], so the check below passes for
                // any clamped point.
                pos.x = Mathf.Clamp(pos.x, limitPosOffset.x + MARGIN, 1 - MARGIN - limitPosOffset.x);
                pos.y = Mathf.Clamp(pos.y, limitPosOffset.y + MARGIN, 1 - MARGIN - limitPosOffset.y);

                //检测是否在作画范围内
                if(pos.x > limitPosOffset.x && pos.x < (1 - limitPosOffset.x) && pos.y > limitPosOffset.y && pos.y < (1 - limitPosOffset.y)) {
                    if(IsSeamless) {

                        // In seamless mode a 3×3 grid of copies is drawn, offset by one full
                        // texture size, starting one width and one height up-left. With width 256
                        // and u 0.98, the copies sit at x -5.12, 250.88 and 506.88, so the part
                        // that overhangs the right edge reappears at the left.
                        Vector2 textPos1 = new Vector2(pos.x * TextureWith - TextureWith, (1 - pos.y) * TextureHeigth - TextureHeigth);
                        for(int i1 = 0; i1 < 3; i1++) {
                            for(int i2 = 0; i2 < 3; i2++) {
                                RenderToTexture(mRenderTexture, PaintBrush, textPos1 + new Vector2(TextureWith * i1, TextureHeigth * i2), color, scale);
                            }
                        }
                    } else {
                        //绘制在画布上                   
                        RenderToTexture(mRenderTexture, PaintBrush, new Vector2(pos.x * TextureWith, (1 - pos.y) * TextureHeigth), color, scale);
                    }

                    //记录是否绘制在某个TITLE上
                    int x = (int)(pos.x / mTileLocationSize.x);
                    int y = (int)(pos.y / mTileLocationSize.y);
                    int id = y * FillTileNum + x;
                    // Each tile is counted only the first time it is painted.
                    if(mFillSign[id] == false) {
                        mFillSign[id] = true;
                        mCurFillCount++;
                    }
                }
            }
        }
        return isComplete;
    }
    /// <summary>
    /// 检测绘画是否完成
    /// </summary>
    /// <param name="passingRate">通过率</param>
    /// <returns></returns>
    public bool IsFinishDraw(float passingRate) {
        // Fraction of tiles touched: with 100 tiles, 73 marked and a rate of 0.7, the result is
        // true. A rate of 0 or less is met even on an empty board.
        return ((float)mCurFillCount / (float)mFillSign.Length) >= passingRate;
    }
    /// <summary>
    /// 清除当前画布
    /// </summary>
    public void Clear() {
        // Unity's bool conversion also treats a destroyed texture as false; both guards let Clear
        // run in any state.
        if(mRenderTexture) {
            ClearTexture(mRenderTexture, ClearColor);
        }
        if(mFillSign != null) {
            for(int i = 0; i < mFillSign.Length; i++) {
                mFillSign[i] = false;
            }
        }
        mCurFillCount = 0;
    }
    #endregion
}
