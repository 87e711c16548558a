using System.Collections.Generic;
using UnityEngine;
using Match3;

/// <summary>
/// The view of the board on the object named "GameField": one Jewel per cell, a tile per cell flag,
/// the taps, and the level's board. Match3Logic beside it plays the rules.
/// </summary>
public class GameField : MonoBehaviour
{
    public const float quadSize = 0.765f;
    /// <summary> Half a cell, so a jewel sits at its cell's centre </summary>
    static readonly Vector2 quadOffset = new Vector2(quadSize * 0.5f, -quadSize * 0.5f);
    const string digerTexFile = "field_tex_digger.png";
    const string digerTexLevelKey = "field_tex_digger_level";

    Algorithm _algorithm = new Algorithm();
    Jewel[] _jewels = new Jewel[0];
    Dictionary<int, List<GameObject>> _tiles = new Dictionary<int, List<GameObject>>();
    Index _selectIndex;
    Match3Logic _m3Logic;
    Match3Analize _analize;
    bool _isBatle;
    bool _isEnemyStep;

    [HideInInspector]
    public Texture2D _tempTextuteFieldDigger;

    public float complexity { get; set; }

    #region Properties
    public Algorithm algorithm { get { return _algorithm; } }
    public Field field { get { return _algorithm.field; } }
    public Match3Logic m3Logic
    {
        get
        {
            if (_m3Logic == null)
                _m3Logic = GetComponent<Match3Logic>();
            return _m3Logic;
        }
    }
    public Match3Analize analize
    {
        get
        {
            if (_analize == null)
                _analize = GetComponent<Match3Analize>();
            return _analize;
        }
    }
    /// <summary> Half the board, subtracted so the board is centred on this transform </summary>
    Vector2 worldOffset { get { return new Vector2(_algorithm.field.cols, -_algorithm.field.rows) * quadSize * 0.5f; } }
    #endregion

    void Awake()
    {
        // The cells are there before the Awake of the components that read them (snake, digger).
        LoadFieldData(LevelManager.inst.selectLevelData);
    }

    #region Level
    /// <summary> Cells, flags and bonuses of the level; empty cells get jewels when the board plays </summary>
    void LoadFieldData(LevelManager.LevelData level)
    {
        field.Init(level.field.cols, level.field.rows);
        _jewels = new Jewel[field.numCells];

        if (level.field.types != string.Empty)
        {
            var types = level.field.types.Split(' ');
            for (int itr = 0; itr < types.Length; itr++)
                field.SetType(itr, int.Parse(types[itr]) - 1);
        }
        if (level.field.flags != string.Empty)
        {
            var flags = level.field.flags.Split(' ');
            for (int itr = 0; itr < flags.Length; itr++)
                field.GetCell(itr).flag = (CellFlag)int.Parse(flags[itr]);
        }
        if (level.field.bonuses != string.Empty)
        {
            foreach (var bonus in level.field.bonuses.Split(';'))
            {
                var pair = bonus.Split(':');
                field.SetBonus(int.Parse(pair[0]), (BonusType)System.Enum.Parse(typeof(BonusType), pair[1]));
            }
        }
    }

    public void LoadLevel()
    {
        var level = LevelManager.inst.selectLevelData;
        ClearField();
        LoadFieldData(level);
        algorithm.Reset();
        RefreshChanceByLevel();
        // The mode swaps its jewel 7 before the level's jewels are made; not while edited.
        if (enabled)
            AddModeLogic((Match3LevelMode)level.mode);

        for (int itr = 0; itr < field.numCells; itr++)
        {
            if (field.GetType(itr) >= 0)
                CreateJewel(itr);
            RefreshTile(itr);
        }

        // A bug keeps the colour saved in its cell.
        if (level.bugs.indexes != string.Empty)
        {
            var ladybug = GetComponent<LadybugController>();
            foreach (var split in level.bugs.indexes.Split(' '))
            {
                int itr = int.Parse(split);
                int type = field.GetType(itr);
                ClearFieldCell(itr);
                Jewel j = ladybug.CreateBug(type);
                SetJewel(itr, j);
                j.transform.localPosition = IndexToWorldPoint(field.ItrToIndex(itr));
            }
        }

        var special = GetComponent<SpecialController>();
        if (special)
            special.Init(this, level);

        // The cached soil texture belongs to one level.
        if (PlayerPrefs.GetInt(digerTexLevelKey, -1) != level.index)
            FileUtils.DeleteFile(digerTexFile);
        var digger = GetComponent<DiggerLogic>();
        if (digger)
            digger.Init();
    }

    /// <summary> The component of the level's mode, once </summary>
    void AddModeLogic(Match3LevelMode mode)
    {
        switch (mode)
        {
            case Match3LevelMode.Pyramid:
                AddMode<PyramidLogic>();
                break;
            case Match3LevelMode.Pyramid2:
                // Half a pyramid to build.
                AddMode<PyramidLogic>().part = 0.5f;
                break;
            case Match3LevelMode.Well:
                AddMode<WellLogic>();
                break;
            case Match3LevelMode.Sfinks:
                AddMode<SfinksLogic>();
                break;
            case Match3LevelMode.Totem:
                AddMode<TotemLogic>();
                break;
            case Match3LevelMode.Rock:
                AddMode<RockLogic>();
                break;
            case Match3LevelMode.Batle:
                if (!_isBatle)
                {
                    _isBatle = true;
                    m3Logic.OnStepEvent += OnStepHandler;
                    m3Logic.PreCompleteAllActionEvent.AddListener(OnEnemyStep, (int)PriorityStep.Battle);
                }
                break;
        }
    }

    T AddMode<T>() where T : MonoBehaviour
    {
        var mode = GetComponent<T>();
        if (mode == null)
            mode = gameObject.AddComponent<T>();
        return mode;
    }

    void OnStepHandler()
    {
        _isEnemyStep = true;
    }

    /// <summary> Batle: the enemy steps after each player step </summary>
    void OnEnemyStep()
    {
        if (!_isEnemyStep || m3Logic.haveActions)
            return;
        _isEnemyStep = false;
        UICharEnemyAnims.inst.Step();
    }

    /// <summary> The colour weights of the level: chances[type], 0 keeps the type out </summary>
    public void RefreshChanceByLevel()
    {
        var chances = LevelManager.inst.selectLevelData.chances;
        if (chances.Length == 0)
        {
            algorithm.typeGenerator.SetDefault(6);
            return;
        }
        algorithm.typeGenerator.Clear();
        for (int type = 0; type < chances.Length; type++)
        {
            if (chances[type] > 0)
                algorithm.typeGenerator.Add(type, chances[type]);
        }
    }
    #endregion

    #region Jewels
    public Jewel GetJewel(int itr)
    {
        return _jewels[itr];
    }

    /// <summary> Puts a jewel (or null) in the cell; the cell takes its type and bonus </summary>
    public void SetJewel(int itr, Jewel jewel)
    {
        _jewels[itr] = jewel;
        var cell = field.GetCell(itr);
        cell.type = jewel ? jewel.type : -1;
        cell.bonus = jewel ? jewel.bonusType : BonusType.None;
    }

    /// <summary> A jewel of the cell's type and bonus, in its place </summary>
    public Jewel CreateJewel(int itr)
    {
        int type = field.GetType(itr);
        Jewel jewel = Spawner.Instantiate("Jewel" + type, transform).GetComponent<Jewel>();
        jewel.type = type;
        jewel.bonusType = field.GetBonus(itr);
        jewel.Release();
        jewel.transform.localPosition = IndexToWorldPoint(field.ItrToIndex(itr));
        _jewels[itr] = jewel;
        return jewel;
    }

    public void RemoveJewel(int itr)
    {
        if (_jewels[itr])
            Spawner.Destroy(_jewels[itr].gameObject);
        _jewels[itr] = null;
        field.GetCell(itr).Release();
    }

    public void ClearFieldCell(int itr)
    {
        RemoveJewel(itr);
    }

    public void ClearField()
    {
        for (int itr = 0; itr < _jewels.Length; itr++)
        {
            RemoveJewel(itr);
            RemoveTiles(itr);
        }
        field.Clear();
        _selectIndex = null;
    }

    public void FillEmptyCells()
    {
        for (int itr = 0; itr < field.numCells; itr++)
        {
            if (field.IsEmpty(itr))
            {
                field.SetType(itr, algorithm.GenerateRandomTypeJewel(itr));
                CreateJewel(itr);
            }
        }
    }
    #endregion

    #region Tiles
    public void AddTile(int itr, CellFlag flag)
    {
        field.AddState(itr, flag);
        RefreshTile(itr);
    }

    /// <summary> One tile per flag of the cell, from the prefab "Tile" + flag name when there is one </summary>
    public void RefreshTile(int itr)
    {
        RemoveTiles(itr);
        var tiles = new List<GameObject>();
        foreach (CellFlag flag in System.Enum.GetValues(typeof(CellFlag)))
        {
            if (flag == CellFlag.None || !field.IsState(itr, flag) || Spawner.inst.assets.GetPrefab("Tile" + flag) == null)
                continue;
            var tile = Spawner.Instantiate("Tile" + flag, transform);
            tile.transform.localPosition = IndexToWorldPoint(field.ItrToIndex(itr));
            tiles.Add(tile);
        }
        _tiles[itr] = tiles;
    }

    void RemoveTiles(int itr)
    {
        List<GameObject> tiles;
        if (_tiles.TryGetValue(itr, out tiles))
        {
            foreach (var tile in tiles)
                Spawner.Destroy(tile);
            _tiles.Remove(itr);
        }
    }
    #endregion

    #region Input
    void OnMouseDown()
    {
        // a disabled field is being edited
        if (!enabled)
            return;

        Index index = WorldPointToIndex(GetMousePosition());
        if (!field.IsValidIndex(index))
            return;
        // A board booster picked in the HUD goes on the tapped cell.
        if (ItemManager.inst && ItemManager.inst.isSelectItem)
        {
            UseSelectItem(field.IndexToItr(index));
            return;
        }
        // A tap on a neighbour of the selected cell swaps; any other tap selects.
        if (_selectIndex != null && index.Equals(_selectIndex) == false && field.IsNext(_selectIndex, index))
        {
            m3Logic.SwapJewels(field.IndexToItr(_selectIndex), field.IndexToItr(index));
            _selectIndex = null;
        }
        else
            _selectIndex = index;
    }

    /// <summary> The picked booster on the tapped jewel, charged once applied: Del takes the jewel, Broom its row, Boer its column </summary>
    void UseSelectItem(int itr)
    {
        var type = ItemManager.inst.selectItemType;
        if (!GetJewel(itr) || field.GetCell(itr).isLock || !algorithm.CanDestroy(itr))
            return;
        if (type == ItemManager.ItemType.Broom)
            m3Logic.TurnJewelInBonus(itr, BonusType.HLine, false);
        else if (type == ItemManager.ItemType.Boer)
            m3Logic.TurnJewelInBonus(itr, BonusType.VLine, false);
        m3Logic.DestroyJewel(itr, 0);
        GameSfx.UseItem(type);
        ItemManager.inst.IncSelectBonus();
    }

    /// <summary> The editor's tool on the tapped cell: a jewel type, a flag to toggle, or (-1, None) to clear it </summary>
    public void EditorSetData(int jewelType, CellFlag flag)
    {
        Index index = WorldPointToIndex(GetMousePosition());
        if (!field.IsValidIndex(index))
            return;
        int itr = field.IndexToItr(index);

        if (flag != CellFlag.None)
        {
            if (field.IsState(itr, flag))
                field.RemoveState(itr, flag);
            else
                field.AddState(itr, flag);
            if (field.IsBlank(itr))
                RemoveJewel(itr);
        }
        else if (jewelType >= 0)
        {
            RemoveJewel(itr);
            if (!field.IsBlank(itr))
            {
                field.SetType(itr, jewelType);
                CreateJewel(itr);
            }
        }
        else
        {
            RemoveJewel(itr);
            field.GetCell(itr).Clear();
        }
        RefreshTile(itr);
    }

    /// <summary> The mouse in this transform's local space </summary>
    public Vector2 GetMousePosition()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return transform.InverseTransformPoint(pos);
    }

    public Vector2 IndexToWorldPoint(Index index)
    {
        // Columns run along +x and rows down along -y, centred on this transform.
        return new Vector2(index.i * quadSize, -index.j * quadSize) + quadOffset - worldOffset;
    }

    public Index WorldPointToIndex(Vector2 point)
    {
        point += worldOffset;
        return new Index { i = Mathf.FloorToInt(point.x / quadSize), j = Mathf.FloorToInt(-point.y / quadSize) };
    }
    #endregion

    #region Textures
    /// <summary>
    /// A copy of backgroundTex with a frame of frameTex drawn along the edges between closed cells
    /// (cellMask 0) and open ones. cellPixelSize is the cell the frame art is drawn for; the cells
    /// span the texture's width, and border is the frame's width at cellPixelSize.
    /// </summary>
    public Texture2D GenerateFieldTexture(int[] cellMask, int cols, int rows, int cellPixelSize, Texture2D frameTex, Texture2D backgroundTex, int border)
    {
        int width = backgroundTex.width;
        int height = backgroundTex.height;
        var tex = new Texture2D(width, height);
        tex.SetPixels(backgroundTex.GetPixels());

        int cell = width / cols;
        int b = Mathf.Max(1, border * cell / cellPixelSize);
        Index index = new Index();
        Index n = new Index();
        for (int itr = 0; itr < cellMask.Length; itr++)
        {
            if (cellMask[itr] != 0)
                continue;
            index.FromItr(itr, rows);
            // row 0 is at the top, texture rows go up
            int x0 = index.i * cell;
            int y0 = height - (index.j + 1) * cell;
            if (IsOpen(cellMask, cols, rows, index.CopyTo(n, -1, 0)))
                DrawFrame(tex, frameTex, x0, y0, b, cell);
            if (IsOpen(cellMask, cols, rows, index.CopyTo(n, 1, 0)))
                DrawFrame(tex, frameTex, x0 + cell - b, y0, b, cell);
            if (IsOpen(cellMask, cols, rows, index.CopyTo(n, 0, -1)))
                DrawFrame(tex, frameTex, x0, y0 + cell - b, cell, b);
            if (IsOpen(cellMask, cols, rows, index.CopyTo(n, 0, 1)))
                DrawFrame(tex, frameTex, x0, y0, cell, b);
        }
        tex.Apply();
        return tex;
    }

    static bool IsOpen(int[] cellMask, int cols, int rows, Index index)
    {
        return index.IsValid(rows, cols) && cellMask[index.ToItr(rows)] != 0;
    }

    static void DrawFrame(Texture2D tex, Texture2D frameTex, int x0, int y0, int w, int h)
    {
        for (int x = Mathf.Max(0, x0); x < Mathf.Min(tex.width, x0 + w); x++)
            for (int y = Mathf.Max(0, y0); y < Mathf.Min(tex.height, y0 + h); y++)
            {
                Color c = frameTex.GetPixel(x % frameTex.width, y % frameTex.height);
                tex.SetPixel(x, y, Color.Lerp(tex.GetPixel(x, y), c, c.a));
            }
    }

    /// <summary> Keeps the generated textures, so the level opens faster next time </summary>
    public void SaveTexturesField()
    {
        if (_tempTextuteFieldDigger != null)
        {
            FileUtils.SaveTexturePng(_tempTextuteFieldDigger, digerTexFile);
            PlayerPrefs.SetInt(digerTexLevelKey, LevelManager.inst.selectLevelData.index);
        }
    }
    #endregion
}
