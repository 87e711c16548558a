/*
 * Shows soil over Box cells by masking a background sprite with an Alpha8 texture, and animates
 * its removal. Init copies the background, builds the mask at 1/maskScale resolution filled
 * opaque, queues every non-Box cell and draws them at once. Other code adds itrs to damageIters
 * and destroyIters. Each LateUpdate first spawns or despawns damage overlays. It then clears
 * removed cells in the mask, reshapes every cell's corners from its neighbours, and once isInit is
 * set throws three sprite pieces per removed cell. RefreshRemoveIters uses the mask and caches
 * made in Init, so Init has to run before destroyIters is filled.
 */
using Fx;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    public class DiggerLogic : MonoBehaviour
    {
        public SpriteRenderer sprite;
        public int maskScale = 2;
        Texture2D texture;
        Texture2D textureOrigin;

        Color color = Color.black;

        Field field;
        GameField gf;

        /// <summary>
        /// Cells whose soil is being removed; RefreshDamage reads it to despawn overlays, and
        /// RefreshRemoveIters draws these cells and then clears it.
        /// </summary>
        [HideInInspector]
        public List<int> destroyIters = new List<int>();
        /// <summary>
        /// Cells that get a damage overlay; being a set it ignores repeats, and RefreshDamage
        /// empties it each frame.
        /// </summary>
        [HideInInspector]
        public HashSet<int> damageIters = new HashSet<int>();

        public Texture2D partMask;
        public GameObject PartPrefab;
        public GameObject GrassPrefab;
        public Texture2D[] alphaPartTexs;

        public Texture2D diggerBG;
        public Texture2D diggerFrame;
        bool isInit = false;

        GameObject[] listGrass;

        /// <summary>
        /// Per-pixel alpha taken from partMask: maskPartAlpha is 1 minus the red channel,
        /// maskPartAlphaInvert the red channel itself; both shape cell corners.
        /// </summary>
        float[,] maskPartAlpha;
        float[,] maskPartAlphaInvert;

        void Awake()
        {
            // Only alpha reaches the Alpha8 mask, so this black colour just carries the alpha
            // passed to SetPixel.
            color.a = 0;

            gf = GetComponent<GameField>();
            field = gf.field;

            _damageCells = new GameObject[field.numCells];

            int width = partMask.width;
            int height = partMask.width;

            maskPartAlpha = new float[width, height];
            maskPartAlphaInvert = new float[width, height];

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    float f = partMask.GetPixel(i, j).r;
                    maskPartAlpha[i, j] = 1 - f;
                    maskPartAlphaInvert[i, j] = f;
                }
            }
        }

        /// <summary>
        /// Quadrants of a cell in mask pixels: LeftDown is low x and low y, RightDown high x and
        /// low y, LeftTop low x and high y, RightTop high x and high y. Empty marks a cell just
        /// cleared; no computed flag contains it, so the next comparison always forces a redraw.
        /// </summary>
        [System.Flags]
        enum Flag
        {
            None = 0,

            LeftDown = 1 << 0,
            RightDown = 1 << 1,
            LeftTop = 1 << 2,
            RightTop = 1 << 3,

            Empty = 1 << 4,
        }

        /// <summary>
        /// Last flag drawn for each cell, so mask pixels are rewritten only when a cell's shape
        /// changes; None (0) is the start value.
        /// </summary>
        Flag[] cashItrs;

        /// <summary>
        /// Damage overlay for each itr, or null.
        /// </summary>
        GameObject[] _damageCells;

        public void Init()
        {
            listGrass = new GameObject[field.numCells];
            cashItrs = new Flag[field.numCells];

            // 1 for open cells and 0 for Box cells, passed to GenerateFieldTexture.
            int[] locks = new int[field.numCells];

            for (int itr = 0; itr < field.numCells; itr++)
            {
                bool isLock = field.IsState(itr, CellFlag.Box);
                if (!isLock)
                    destroyIters.Add(itr);

                locks[itr] = isLock ? 0 : 1;
            }

            // With no Box cell there is nothing to dig: the sprite is destroyed and the component
            // disabled, so Unity stops calling LateUpdate.
            if (destroyIters.Count == field.numCells)
            {
                destroyIters.Clear();
                enabled = false;
                Object.Destroy(sprite.gameObject);
                return;
            }

            // Copy of diggerBG: its size sets the mask size and GenerateFieldTexture reads it,
            // after which it is destroyed.
            textureOrigin = Object.Instantiate(diggerBG);

            // One mask pixel covers maskScale by maskScale background pixels, e.g. a 1024-wide
            // background with maskScale 2 gives a 512-wide mask.
            texture = new Texture2D( textureOrigin.width / maskScale, textureOrigin.height / maskScale, TextureFormat.Alpha8, false, true);
            texture.wrapMode = TextureWrapMode.Clamp;
            sprite.material.SetTexture("_MaskTex", texture);

            // Alpha 1 everywhere, so all soil shows until cells are cleared.
            for (int i = 0; i < texture.width; i++)
                for (int j = 0; j < texture.height; j++)
                    texture.SetPixel(i, j, Color.white);

            texture.Apply();

            // Draws every open cell queued above before the first frame; isInit is still false, so
            // no pieces fly and new grass gets no fade effect.
            LateUpdate();

            // A stored field texture is used when present; otherwise one is built from locks and
            // also kept on gf.
            Texture2D tex = FileUtils.LoadTexture("field_tex_digger.png");
            if (tex == null)
            {
                tex = gf.GenerateFieldTexture(locks, field.cols, field.rows, 84, diggerFrame, textureOrigin, 4);
                gf._tempTextuteFieldDigger = tex;
            }
            Object.Destroy(textureOrigin);
            textureOrigin = tex;

            sprite.sprite = Sprite.Create(textureOrigin, new Rect(Vector2.zero, new Vector2(textureOrigin.width, textureOrigin.height)), new Vector2(0.5f, 0.5f));


            // From here on, removed cells spawn flying pieces.
            isInit = true;
        }

        /// <summary>
        /// RefreshDamage runs first because it reads destroyIters, which RefreshRemoveIters clears.
        /// </summary>
        void LateUpdate()
        {
            RefreshDamage();
            RefreshRemoveIters();
        }

        void RefreshDamage()
        {
            if (damageIters.Count != 0)
            {
                foreach (int itr in damageIters)
                {
                    // An overlay is made once per cell; damaging the same cell again leaves it as
                    // is.
                    GameObject cell = _damageCells[itr];
                    if (cell == null)
                    {
                        cell = Spawner.Instantiate("DiggerDamage", gf.transform);
                        cell.transform.localPosition = gf.IndexToWorldPoint(field.ItrToIndex(itr, null));
                        // A random sign on both axes and a random quarter turn vary the look of
                        // overlays.
                        cell.transform.localScale = Vector2.one * (Random.value > 0.5f ? 1f : -1f);
                        cell.transform.localEulerAngles = Vector3.back * Random.Range(0,4) * 90;
                        _damageCells[itr] = cell;
                    }
                }
                damageIters.Clear();
            }

            // Overlays on removed cells go back to the Spawner; destroyIters itself is left for
            // RefreshRemoveIters.
            if (destroyIters.Count != 0)
            {
                foreach (int itr in destroyIters)
                {
                    GameObject cell = _damageCells[itr];
                    if (cell != null)
                    {
                        Spawner.Destroy(cell);
                        _damageCells[itr] = null;
                    }
                }
            }
        }

        void RefreshRemoveIters()
        {
            if (destroyIters.Count == 0)
                return;

            // maskSize 0 makes half 0, so cell rects sit on exact multiples of fieldSize.
            int maskSize = 0;
            int half = maskSize / 2;
            // Whole mask pixels per cell: a 500-wide mask with 8 cols gives 62, leaving 4 pixels
            // at the right that only the border stretch below covers.
            int fieldSize = (texture.width - maskSize) / field.cols;

            RectOffset ro = new RectOffset();

            Index index = null;
            foreach (int itr in destroyIters)
            {
                // Empty differs from any flag the second loop computes, so that loop redraws this
                // cell.
                cashItrs[itr] = Flag.Empty;

                index = field.ItrToIndex(itr, index);

                // Rect in mask pixels; top is the low y edge, (rows - 1 - j) * fieldSize, so j = 0
                // lands in the highest band: with 8 rows and fieldSize 64, j = 0 spans y 448 to
                // 512.
                ro.left = index.i * fieldSize + half;
                ro.top = (field.rows - index.j) * fieldSize - fieldSize + half;
                ro.right = ro.left + fieldSize;
                ro.bottom = ro.top + fieldSize;

                if (isInit)
                {
                    // Same rect scaled by maskScale into background pixels, the region cut out for
                    // the pieces.
                    Rect r = new Rect(ro.left * maskScale, ro.top * maskScale, (ro.right - ro.left) * maskScale, (ro.bottom - ro.top) * maskScale);
                    CreatePartFx(index, r, 0);
                    CreatePartFx(index, r, 1);
                    CreatePartFx(index, r, 2);


                    GameObject grass = listGrass[itr];
                    if (grass)
                    {
                        Destroy(grass);
                        listGrass[itr] = null;
                    }
                }

                // Cells on the board edge stretch their rect to the mask edge and are cleared
                // whole here, leftover pixels included; inner cells are cleared only by the redraw
                // in the second loop.
                if (index.i == 0)
                    ro.left = 0;

                if (index.i == (field.cols - 1))
                    ro.right = texture.width;


                if (index.j == 0)
                    ro.bottom = texture.height;

                if (index.j == (field.rows - 1))
                    ro.top = 0;

                if (ro.left == 0 || ro.top == 0 || ro.right == texture.width || ro.bottom == texture.height)
                    FillMask(ro);
            }

            // Recomputes every cell's corner shape from its neighbours; IsState with an Index
            // reads off-board neighbours as not Box.
            Index cell = new Index();
            for (int itr = 0; itr < field.numCells; itr++)
            {
                index = field.ItrToIndex(itr, index);

                ro.left = index.i * fieldSize + half;
                ro.top = (field.rows - index.j) * fieldSize - fieldSize + half;
                ro.right = ro.left + fieldSize;
                ro.bottom = ro.top + fieldSize;

                // top is this cell, left the cell at j+1, right the one at i-1, down the one at
                // i+1 and bottom the one at j-1.
                bool top = field.IsState(itr, CellFlag.Box);
                bool left = field.IsState(index.CopyTo(cell, 0, 1), CellFlag.Box);
                bool right = field.IsState(index.CopyTo(cell, -1, 0), CellFlag.Box);
                bool down = field.IsState(index.CopyTo(cell, 1, 0), CellFlag.Box);
                bool bottom = field.IsState(index.CopyTo(cell, 0, -1), CellFlag.Box);

                // A Box cell gets grass once, when the j-1 cell, drawn above it, is not Box.
                if (top)
                {
                    if (listGrass[itr] == null)
                    {
                        if (!bottom)
                        {
                            listGrass[itr] = CreateGrass(index);
                        }
                    }
                    
                    // When the j+1 cell is open, the low y quadrants get rounded: LeftDown when
                    // the i-1 and (i-1, j+1) cells are both open, RightDown likewise on the i+1
                    // side. Flagged quadrants take the inverted part mask; the rest stay fully
                    // opaque.
                    if (!left)
                    {
                        bool IsLT = field.IsState(index.CopyTo(cell, -1, 1), CellFlag.Box);
                        bool IsRT = field.IsState(index.CopyTo(cell, 1, 1), CellFlag.Box);

                        bool lt = !right && !IsLT;
                        bool rt = !down && !IsRT;

                        Flag flag = Flag.None;
                        if (lt)
                            flag |= Flag.LeftDown;
                        if (rt)
                            flag |= Flag.RightDown;

                        if (cashItrs[itr] != flag)
                        {
                            cashItrs[itr] = flag;

                            FillMask(ro, maskPartAlphaInvert, flag, 1f);
                        }

                    }

                }
                else
                {
                    // An open cell keeps soil in a quadrant only where both cells beside it are
                    // Box, e.g. LeftTop needs i-1 and j-1; flagged quadrants take the part mask
                    // and the rest go transparent. A cell cached as None is skipped from then on.
                    if (cashItrs[itr] != 0)
                    {
                        Flag flag = Flag.None;
                        if (right && left)
                            flag |= Flag.LeftDown;
                        if (down && left)
                            flag |= Flag.RightDown;

                        if (right && bottom)
                            flag |= Flag.LeftTop;
                        if (down && bottom)
                            flag |= Flag.RightTop;


                        if (cashItrs[itr] != flag)
                        {
                            cashItrs[itr] = flag;

                            FillMask(ro, maskPartAlpha, flag, 0f);
                        }

                    }
                }
            }
            
            // Uploads all SetPixel changes in one call.
            destroyIters.Clear();

            texture.Apply();
        }

        /// <summary>
        /// Spawns grass at a cell: with two or more children, one of the first two is shown at
        /// random and maybe mirrored; after Init it also gets an FxSpriteFade effect.
        /// </summary>
        GameObject CreateGrass(Index index)
        {
            GameObject grassInstance = Object.Instantiate(GrassPrefab);

            if (grassInstance.transform.childCount >= 2)
            {
                int randIndex = Random.Range(0, 2);
                grassInstance.transform.GetChild(0).gameObject.SetActive(randIndex == 0);
                grassInstance.transform.GetChild(1).gameObject.SetActive(randIndex == 1);
                grassInstance.transform.GetChild(randIndex).GetComponent<SpriteRenderer>().flipX = Random.value > 0.5f;
            }

            // worldPositionStays is false, so the next line sets the position relative to the
            // field.
            grassInstance.transform.SetParent(gf.transform, false);
            grassInstance.transform.localPosition = gf.IndexToWorldPoint(index);
            if (isInit)
            {
                EffectProc ep = FxManager.GetEffectProc(grassInstance);
                ep.AddEffect(new FxSpriteFade(grassInstance, 0.1f, true));
            }
            return grassInstance;
        }

        /// <summary>
        /// Draws a cell rect quadrant by quadrant. ia and ja index maskAlpha from the rect corner,
        /// so it must cover the rect. Flagged quadrants take maskAlpha and the rest defAlpha. The
        /// middle column and row join the low halves: with fieldSize 64, halfX is 32, so ia 0..32
        /// is the left half and 33..63 the right.
        /// </summary>
        void FillMask(RectOffset ro, float[,] maskAlpha, Flag flag, float defAlpha)
        {
            bool lt = (flag & Flag.LeftDown) == Flag.LeftDown;
            bool lb = (flag & Flag.LeftTop) == Flag.LeftTop;
            bool rt = (flag & Flag.RightDown) == Flag.RightDown;
            bool rb = (flag & Flag.RightTop) == Flag.RightTop;

            int halfX = (ro.right - ro.left) / 2;
            int halfY = (ro.bottom - ro.top) / 2;

            for (int i = Mathf.Max(ro.left, 0), ia = 0; i < ro.right; i++, ia++)
            {
                for (int j = Mathf.Max(ro.top, 0), ja = 0; j < ro.bottom; j++, ja++)
                {
                    float a = maskAlpha[ia, ja];
                    if (ia <= halfX && ja <= halfY)
                        if (!lt) a = defAlpha;

                    if (ia > halfX && ja <= halfY)
                        if (!rt) a = defAlpha;

                    if (ia <= halfX && ja > halfY)
                        if (!lb) a = defAlpha;

                    if (ia > halfX && ja > halfY)
                        if (!rb) a = defAlpha;

                    color.a = a;
                    texture.SetPixel(i, j, color);
                }
            }
        }

        /// <summary>
        /// Clears a rect to alpha 0; Max keeps the start at or above 0.
        /// </summary>
        void FillMask(RectOffset ro)
        {
            color.a = 0;
            for (int i = Mathf.Max(ro.left, 0); i < ro.right; i++)
            {
                for (int j = Mathf.Max(ro.top, 0); j < ro.bottom; j++)
                {
                    texture.SetPixel(i, j, color);
                }
            }
        }

        /// <summary>
        /// Cuts the cell's region out of the background into a new sprite masked by
        /// alphaPartTexs[alphaPart], so the three calls give three pieces, and shows only child
        /// alphaPart.
        /// </summary>
        void CreatePartFx(Index index, Rect rect, int alphaPart)
        {
            GameObject instance = Object.Instantiate(PartPrefab);

            SpriteRenderer part = instance.GetComponent<SpriteRenderer>();
            part.sprite = Sprite.Create(textureOrigin, rect, Vector2.one * 0.5f);
            part.material.SetTexture("_MaskTex", alphaPartTexs[alphaPart]);

            instance.transform.SetParent(gf.transform, false);
            instance.transform.localPosition = gf.IndexToWorldPoint(index);
            instance.transform.localScale = sprite.transform.localScale;

            for (int i = 0; i < instance.transform.childCount; i++)
            {
                Transform t = instance.transform.GetChild(i);
                t.gameObject.SetActive(i == alphaPart);
            }

            float time = 3;

            EffectProc ep = FxManager.GetEffectProc(instance);
            // Moves the piece to the Fx layer, spins it and pulls it with a random push over 3 s,
            // then destroys it; onComplete destroys the Sprite created here and the material copy
            // that reading part.material made.
            ep.AddEffect(new FxChangeSortingLayerChilds(instance, 0, "Fx") { isNext = true });
            ep.AddEffect(new FxRotateTo(instance, time) { to = Vector3.forward * Random.Range(-180f, 180f), isNext = true });
            ep.AddEffect(new FxGravity(instance, time) { force = new Vector2(Random.Range(-1f, 1), Random.Range(1f, 2)) });
            ep.AddEffect(new FxDestroy(instance, 0) { onComplete = () => { Object.Destroy(part.sprite); Object.Destroy(part.material); } });

            // 1 - grass
            if (alphaPart == 1)
            {
                // The grass rides along on this piece; its slot is nulled so RefreshRemoveIters
                // does not destroy it right after.
                int itr = field.IndexToItr(index);
                GameObject grass = listGrass[itr];
                if (grass)
                {
                    grass.transform.SetParent(instance.transform, false);
                    grass.transform.localPosition = new Vector3(0.074f, 0.028f, 0);
                    grass.transform.localScale = Vector3.one;

                    SpriteRenderer sr = instance.GetComponent<SpriteRenderer>();
                    SpriteRenderer sr2 = grass.GetComponentInChildren<SpriteRenderer>();
                    // Drawn just above the piece on the same layer.
                    sr2.sortingLayerID = sr.sortingLayerID;
                    sr2.sortingOrder = sr.sortingOrder + 1;
                    listGrass[itr] = null;
                }
            }

        }

        /// <summary>
        /// Removes Box from every cell, queues those cells and runs LateUpdate at once so the mask
        /// and pieces update within this call.
        /// </summary>
        public void SpillField()
        {
            for (int i = 0; i < field.numCells; i++)
            {
                if (field.IsState(i, CellFlag.Box))
                {
                    field.RemoveState(i, CellFlag.Box);
                    destroyIters.Add(i);
                }
            }

            LateUpdate();
        }
    }
}
