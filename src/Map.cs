/*
 * Builds a Unity terrain from a per-map CSV of integer codes. The codes are read into MapIdArray,
 * and a height map is grown from them by flood fill and then smoothed. Trees, stones, ground
 * texture weights and grass detail layers are then placed according to each cell's codes.
 * GenerateTerrain fixes the order: the CSV must load first because every later step reads
 * MapIdArray, and heights must exist before objects are placed because trees and stones sit at
 * GetHeight of their cell. The finished TerrainData goes to the target terrain and its collider,
 * and DestroyObj removes the spawned stones and detaches that data.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Holds the grid size, a height map and a fresh TerrainData for one generated terrain; Generator
/// replaces heightMap with its own computed grid after construction, so the -1 fill is only a
/// starting value.
/// </summary>
public class TerrainCreateData
{

    public int sizex, sizey;
    public float[,] heightMap;
    public float Maxheight=float.MinValue;
    public float Baseheight = 1;

    public TerrainData tData = new TerrainData();

    public TerrainCreateData(int x, int y)
    {
        heightMap = new float[x, y];
        for (int j = 0; j < y; j++)
        {
            for (int i = 0; i < x; i++)
            {
                heightMap[j, i] = -1;
            }
        }
        sizex = x;
        sizey = y;
    }
}
/// <summary>
/// Fixed palette; each Vector4 of 0–255 channels is divided by 255 and converted to a Color with
/// channels from 0 to 1, so 255 becomes 1 and 128 about 0.5.
/// </summary>
public class MapColor
{
    //地形や配置物通行可能
    public static Color c_Open = new Vector4(255, 225, 160, 255) / 255;

    //配置物綠多め ボーナス付き
    public static Color c_BHgreen = new Vector4(80, 184, 8, 255) / 255;

    //地形や配置物綠多め
    public static Color c_Bgreen = new Vector4(216, 255, 192, 255) / 255;

    //配置物あり
    public static Color c_brown = new Vector4(128, 80, 16, 255) / 255;

    //通行不可能
    public static Color c_black = new Vector4(0, 0, 0, 255) / 255;


    //配置物沼
    public static Color c_lightblue = new Vector4(160, 200, 224, 255) / 255;
}
//地形テクスチャ生成　Generatorにモードを指定
public class Generator : MonoBehaviour
{
    private Terrain targetTerrain;
    public TerrainCreateData data;
    public bool LowPolyMode;
    /// <summary>
    /// When true, tree placement also rejects spots that GameMgr reports as over a post object
    /// position.
    /// </summary>
    private bool existPostObj;
    /// <summary>
    /// Holds every stone instantiated by CreateObjectMap so DestroyObj can remove them later.
    /// </summary>
    public System.Collections.Generic.List<GameObject> MapGameObj = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// One reusable TreeInstance per tree prototype index, plus a flag telling whether that slot
    /// has been created yet; GetTreeInstance fills and returns the slot.
    /// </summary>
    private bool[] istreeobjLoad = new bool[10];
    private TreeInstance[] treeobj = new TreeInstance[10];
    private int istreeload = -1;

    /// <summary>
    /// Map codes indexed as [y, x, layer], 128 by 128 cells with 10 code layers per cell, filled
    /// from the CSV.
    /// </summary>
    public int[,,] MapIdArray = new int[128, 128, 10];
    public Generator(Terrain target,int terrainid,bool existPost)
    {
        // existPostObj is set before GenerateTerrain runs because tree placement reads it during
        // generation.
        existPostObj = existPost;
        targetTerrain = target;
        GenerateTerrain(terrainid);
    }
    void LoadMapCSV_to_Array(int MapNo)
    {
        var textassets = Resources.Load("MapDatas/csv/mapdata_" + MapNo) as TextAsset;
        var reader = new StringReader(textassets.text);

        int gridCount_y = 0;

        while (reader.Peek() > -1)
        {
            var line = reader.ReadLine();
            var values = line.Split(',');

            Debug.Log(values.Length);

            Debug.Log(values[0]);
            for (int i = 0; i < values.Length; i++)
            {

                MapIdArray[127 - i / 10, gridCount_y, i % 10] = int.Parse(values[i]);
            }
            gridCount_y++;
        }
    }

    public void GenerateTerrain(int MapNo)
    {
        LoadMapCSV_to_Array(MapNo);
        data = new TerrainCreateData(128, 128);
        // Heights are grown from layer 0 codes, starting at cell (0, 0).
        createHeightMap(ref data, 0, 0);
        // Width and depth are the grid size divided by scale, 64 units over the 33-sample default
        // resolution; the 129 resolution below keeps that 2-unit spacing, so the terrain is 256
        // units wide, 2 a cell as tzoom and the stones use, and 127 units high.
        data.tData.size = new Vector3(data.sizex / scale, 127, data.sizey / scale);

        data.tData.heightmapResolution = 129;
        // The 128 by 128 grid is written from sample (0, 0); each value is a fraction of the 127
        // unit terrain height.
        data.tData.SetHeights(0, 0, data.heightMap);
        data.tData.baseMapResolution = 129;
        data.tData.alphamapResolution = 129;


        // Objects are placed after size and resolution are set because tree positions divide by
        // heightmapWidth and heightmapHeight, and stones read heights from data.heightMap.
        CreateObjectMap(ref data, MapNo);
        targetTerrain.terrainData = data.tData;
        // The collider gets the same TerrainData so physics follows the generated surface.
        targetTerrain.GetComponent<TerrainCollider>().terrainData = data.tData;
    }
    /// <summary>
    /// Places trees and stones cell by cell, then writes one ground texture weight per cell and
    /// finally the grass detail layers. Trees skip cells coded 5070 or 4010 on layer 1, and also
    /// skip cells whose previous row or column neighbour is coded 5070.
    /// </summary>
    private void CreateObjectMap(ref TerrainCreateData data, int MapNo)
    {
        setTreeTexture(ref data.tData);
        System.Collections.Generic.List<TreeInstance> tlist = new System.Collections.Generic.List<TreeInstance>(0);
        for (int y = 0; y < data.sizey; y++)
        {
            for (int x = 0; x < data.sizex; x++)
            {
                if (MapIdArray[y, x, 1] == 5070)
                {
                    continue;
                }
                if (y > 0 && MapIdArray[(y - 1), x, 1] == 5070)
                {
                    continue;
                }
                if (x > 0 && MapIdArray[(y), x - 1, 1] == 5070)
                {
                    continue;
                }
                if (MapIdArray[y, x, 1] == 4010)
                {
                    continue;
                }
                // Thirteen tries at 7 in 1000 give about 0.09 trees of prototype 0 per allowed
                // cell; cells coded 4060 get eight more tries at 30 in 1000, about 0.24 of
                // prototype 1.
                float threshold =  7 / 1000f;
                for (int count = 0; count < 13; count++)
                {
                    if (Random.value < threshold)
                    {

                        SetTreeInstanceToList(ref tlist, y, x, 0);
                    }
                }
                if (MapIdArray[y, x, 1] == 4060)
                {
                    threshold = 30 / 1000f;
                    for (int count = 0; count < 8; count++)
                    {
                        if (Random.value < threshold)
                        {

                            SetTreeInstanceToList(ref tlist, y, x, 1);
                        }
                    }
                }
                if (MapIdArray[y, x, 2] == 2060)
                {
                    // The stone is set one heightmap sample step (1/129) lower, then the height
                    // fraction is scaled by 128 and the cell indices by GameMgr.tzoom.
                    float height = GetHeight(x, y) - 1f / data.tData.heightmapResolution;
                    MapGameObj.Add(Instantiate(Resources.Load("Prefabs/TerrainObj/stone01"), new Vector3(x * GameMgr.tzoom, height * 128, y * GameMgr.tzoom), Quaternion.identity) as GameObject);
                }               
            }               
        }
        data.tData.treeInstances= tlist.ToArray();
        setGroundTexture(ref data.tData);
        // One weight layer per ground texture from setGroundTexture. Each cell gets weight 1 on
        // exactly one layer: layer 3 for a 5070 cell or the cell after one in y, layer 2 for 3060,
        // otherwise layer 0, so layer 1 keeps weight 0.
        float[,,] map = new float[data.sizey, data.sizey, 4];


        for (int y = 0; y < data.sizey; y++)
        {//緑地
            for (int x = 0; x < data.sizey; x++)
            {
                if (MapIdArray[y, x, 1] == 5070)
                {
                    map[y, x, 3] = 1;
                    continue;
                }
                if (y > 0 && MapIdArray[y-1, x, 1] == 5070)
                {
                    map[y, x, 3] = 1;
                    continue;
                }
                if (MapIdArray[y, x, 1] == 3060)
                {
                    map[y, x, 2] = 1;
                    continue;
                }
                map[y, x, 0] = 1;
            }
            data.tData.SetAlphamaps(0, 0, map);
        }
        setGrassTexture(ref data.tData);
        SetGrassOnTerrain(ref data);
    }

    /// <summary>
    /// Picks a random spot inside cell (row i, column j), normalised to 0–1 by the heightmap sample
    /// counts. It drops the spot if GameMgr rejects it, then pulls it inside the terrain edges
    /// before adding it.
    /// </summary>
    private void SetTreeInstanceToList(ref  System.Collections.Generic.List<TreeInstance>newTrees,int i,int j,int treeid)
    {
        float x, y, h;
        // The height is lowered by one sample step plus a random offset between -0.005 and
        // +0.0003, so trees sink slightly into the ground far more often than they rise.
        h = GetHeight(j, i) - 1f / data.tData.heightmapResolution+Random.Range(-0.005f, 0.0003f);
        x = (j + Random.Range(0f, 1f)) / data.tData.heightmapWidth;
        y = (i + Random.Range(0f, 1f)) / data.tData.heightmapHeight;//0~1
        // EvalTree and isOverPostObjPos receive the position converted back to sample units, row
        // first and column second.
        if (GameMgr.instance.EvalTree(y* data.tData.heightmapHeight,  x* data.tData.heightmapWidth))
        {
            return;
        }
        #region
        if (existPostObj == true)
        {       
            for (int idx = 0; idx < GameMgr.instance.sData.pos.Count; idx++)
            {
                if (GameMgr.instance.isOverPostObjPos( y * data.tData.heightmapHeight, x * data.tData.heightmapWidth,idx))
                {
                    return;
                }
            }
        }
        #endregion
        // Keeps the tree 0.8 samples from each edge: with 129 samples, x stays between 0.8/129 ≈
        // 0.0062 and 127.2/129 ≈ 0.986.
        if (x < 0.8 / data.tData.heightmapWidth)
        {
            x = 0.8f / data.tData.heightmapWidth;
        }
        if (y < 0.8 / data.tData.heightmapHeight)
        {
            y = 0.8f / data.tData.heightmapHeight;
        }
        if(x> (data.sizex-0.8f)/ data.tData.heightmapWidth)
        {
            x = (data.sizex - 0.8f) / data.tData.heightmapWidth;
        }
        if (y > (data.sizey - 0.8f) / data.tData.heightmapHeight)
        {
            y = (data.sizey - 0.8f) / data.tData.heightmapHeight;
        }
        newTrees.Add(GetTreeInstance(x, y, h, treeid));
    }

    /// <summary>
    /// The detail grid is twice the cell grid, 256 by 256 for 128 cells, so detail spot (y, x)
    /// reads map cell (y/2, x/2). Layers 0, 2 and 4 are random sprinkles, layer 1 copies layer 0's
    /// spots, and layer 3 fills cells coded 4070 on map layer 3.
    /// </summary>
    private void SetGrassOnTerrain(ref TerrainCreateData data)
    {
        int multiScale = 2;
        int size = data.sizex * multiScale;
        data.tData.SetDetailResolution(size, 16);
        int[,] temp = new int[size, size];
        for (int y = 0; y < size; y++)
        {//緑地    1
            for (int x = 0; x < size; x++)
            {
                if (MapIdArray[y / multiScale, x / multiScale, 1] == 5070)
                {

                    continue;
                }
                // For odd y, (y-1)/2 is the same cell, so only the first detail row of each cell
                // looks at the map row before it: y=4 checks cell row 1, while y=5 checks row 2,
                // its own.
                if (y > 1 && MapIdArray[(y - 1) / multiScale, x / multiScale, 1] == 5070)
                {

                    continue;
                }
                if (x > 1 && MapIdArray[(y) / multiScale, (x - 1) / multiScale, 1] == 5070)
                {

                    continue;
                }
                if (MapIdArray[y / multiScale, x / multiScale, 1] == 4060)
                {//沼よけ
                    continue;
                }
                if (MapIdArray[y / multiScale, x / multiScale, 3] == 4070)
                {//沼よけ
                    continue;
                }
                temp[y, x] = 2;
                // Each allowed spot keeps density 2 with a chance of 0.25.
                if (Random.Range(0f, 1f) < 0.75f)
                {
                    temp[y, x] = 0;
                }
            }
        }
        data.tData.SetDetailLayer(0, 0, 0, temp);
        for (int y = 0; y < size; y++)
        {//緑地　　2
            for (int x = 0; x < size; x++)
            {
                if (MapIdArray[y / multiScale, x / multiScale, 1] == 4060)
                    continue;//沼よけ
                if (MapIdArray[y / multiScale, x / multiScale, 3] == 4070)
                    continue;//沼よけ
                // Layer 0's array is reused, so layer 1 gets density 3 at exactly the spots where
                // layer 0 has 2.
                if (temp[y, x] > 0)
                {
                    temp[y, x] += 1;
                }
            }
        }
        data.tData.SetDetailLayer(0, 0, 1, temp);        
        // A fresh zero array for each later layer keeps earlier densities from leaking in.
        temp = new int[size, size];
        for (int y = 0; y < size; y++)
        {//緑地    //台地
            for (int x = 0; x < size; x++)
            {
                if (MapIdArray[y / multiScale, x / multiScale, 1] == 5070)
                {
                    continue;
                }
                if (y > 1 && MapIdArray[(y - 1) / multiScale, x / multiScale, 1] == 5070)
                {

                    continue;
                }
                if (x > 1 && MapIdArray[(y) / multiScale, ( x- 1) / multiScale, 1] == 5070)
                {

                    continue;
                }
                if (MapIdArray[y / multiScale, x / multiScale, 3] == 4070)
                {
                    continue;
                }
                if (MapIdArray[y / multiScale, x / multiScale, 1] == 4060)
                {//沼よけ
                    continue;
                }
                temp[y, x] = 3;
                // Density 3 survives with a chance of 0.1.
                if (Random.Range(0f, 1f) < 0.9f)
                {
                    temp[y, x] = 0;
                }
            }
        }
        data.tData.SetDetailLayer(0, 0, 2, temp);
        temp = new int[size, size];
        for (int y = 0; y < size; y++)
        {//緑地　
            for (int x = 0; x < size; x++)
            {
                if (MapIdArray[y / multiScale, x / multiScale, 1] == 5070)
                {
                    continue;
                }
                if (y > 1 && MapIdArray[(y - 1) / multiScale, x / multiScale, 1] == 5070)
                {
                    continue;
                }
                if (x > 1 && MapIdArray[(y) / multiScale, (x - 1) / multiScale, 1] == 5070)
                {
                    continue;
                }
                if (MapIdArray[y / multiScale, x / multiScale, 3] == 4070)
                {
                  // Every 4070 cell away from 5070 gets density 1 on all four of its detail spots,
                  // with no randomness.
                  temp[y, x] = 1;
                }
            }
        }
        data.tData.SetDetailLayer(0, 0, 3, temp);
                                                   
        temp = new int[size, size];
        for (int y = 0; y < size; y++)
        {//緑地　
            for (int x = 0; x < size; x++)
            {
                if (MapIdArray[y / multiScale, x / multiScale, 1] == 5070)
                {
                    continue;
                }
                if (y > 1 && MapIdArray[(y - 1) / multiScale, x / multiScale, 1] == 5070)
                {
                    continue;
                }
                if (x > 1 && MapIdArray[(y) / multiScale, (x - 1) / multiScale, 1] == 5070)
                {
                    continue;
                }
                if (MapIdArray[y / multiScale, x / multiScale, 3] == 4070)
                {//沼シダ
                    continue;
                }
                if (MapIdArray[y / multiScale, x / multiScale, 1] == 4060)
                {//沼よけ
                    continue;
                }
                temp[y, x] = 4;
                // Density 4 survives with a chance of 0.05.
                if (Random.Range(0f, 1f) < 0.95f)
                {
                    temp[y, x] = 0;                    
                }
            }
        }
        data.tData.SetDetailLayer(0, 0, 4, temp);
    }
    /// <summary>
    /// Grid to world divisor, also behind GameMgr.tzoom, which places the stones and posts; changing
    /// it moves objects against the terrain size.
    /// </summary>
    public static float scale = 2;
    /// <summary>
    /// The prototype order sets the treeid used by CreateObjectMap: 0 places tree0 and 1 places
    /// bbash.
    /// </summary>
    private void setTreeTexture(ref TerrainData tData)
    {
        TreePrototype[] prototype = new TreePrototype[2];
        prototype[0] = new TreePrototype();
        prototype[0].prefab = Resources.Load("Prefabs/TerrainObj/tree0") as GameObject;
        prototype[1] = new TreePrototype();
        prototype[1].prefab = Resources.Load("Prefabs/TerrainObj/bbash") as GameObject;


        data.tData.treePrototypes = prototype;
    }

    private void setGroundTexture(ref TerrainData tData)
    {
        //main-0　草原
        //main-1　台地
        //main-2　川
        //main-3　沼地
        SplatPrototype[] texture = new SplatPrototype[4];
        // Array positions are the alphamap layer indices written in CreateObjectMap.
        texture[0] = (CreateTextureObj("Textures/GroundTexture/G_Default"));
        texture[1] = (CreateTextureObj("Textures/GroundTexture/G_Default"));
            texture[2] = (CreateTextureObj("Textures/GroundTexture/G_River"));
        texture[3] = (CreateTextureObj("Textures/TerrainMaterial/T_Ground_Dirt_01_A_Sm"));
        tData.splatPrototypes = texture;        
    }

    private void setGrassTexture(ref TerrainData tData)
    {
        System.Collections.Generic.List<DetailPrototype> prototype = new System.Collections.Generic.List<DetailPrototype>();
        // List order gives the detail layer index used by SetGrassOnTerrain, 0 to 4 for the first
        // five entries.
        prototype.Add(CreateGrass("Textures/TerrainMaterial/prefab_unity_grass_grass_bush_simple_01", false, 2f,true));
        prototype.Add(CreateGrass("Textures/TerrainMaterial/prefab_unity_grass_clover_01", false, 5f,false));
        prototype.Add(CreateGrass("Textures/TerrainMaterial/prefab_unity_grass_grass_bush_simple_04", false, 1f, true));
        prototype.Add(CreateGrass("Textures/TerrainMaterial/prefab_unity_grass_fern_01_0", false, 2f, false));
        prototype.Add(CreateGrass("Textures/TerrainMaterial/prefab_unity_grass_forest_heather_simple_01", false, 2f, false));
        prototype.Add(CreateGrass("Textures/TerrainMaterial/prefab_unity_grass_nettle_01_1", false, 3f, false));
        tData.detailPrototypes = prototype.ToArray();
        tData.wavingGrassAmount = 0.1f;
    }
    /// <summary>
    /// Builds a detail prototype whose size scales with gscale; for gscale 2 the width runs 1.24 to
    /// 2.58. isgreen adds a green dry colour alongside the white healthy colour.
    /// </summary>
    private DetailPrototype CreateGrass(string path, bool isTexture,float gscale,bool isgreen)
    {
        DetailPrototype d = new DetailPrototype();
        if (isTexture)
        {
            d.prototypeTexture = (Resources.Load(path) as Texture2D);
        }
        if (!isTexture)
        {
            d.prototype = (Resources.Load(path) as GameObject);
        }
        d.prototype = (Resources.Load(path) as GameObject);

        d.minWidth = 0.62f*gscale ;
        d.maxWidth = 1.29f*gscale;
        d.maxHeight = 0.47f*gscale ;
        d.minHeight = 0.94f*gscale;
        d.noiseSpread = 0.5f;
        d.healthyColor = new Color(1,1,1);
        if (isgreen)
        {
            d.dryColor = new Color(0.2f, 0.5f, 0.2f);
        }
        if (!isTexture)
        {
            d.usePrototypeMesh = true;
        }
        return d;
    }

    /// <summary>
    /// TreeInstance is a struct, so the returned value is a copy, and the cached slot for a
    /// prototype can be refilled on every call without changing earlier list entries. Only indices
    /// 0 to 9 fit. The position takes x and y as normalised terrain x and z, with h as the height
    /// fraction.
    /// </summary>
    private TreeInstance GetTreeInstance(float x, float y, float h, int index)
    {
        Vector3 position = new Vector3(x, h, y);
        if (istreeobjLoad[index] == false)
        {
            treeobj[index] = new TreeInstance();
            istreeobjLoad[index] = true;
        }
        treeobj[index].color = Color.white;
        treeobj[index].heightScale = 1.8f;
        treeobj[index].lightmapColor = Color.white;
        treeobj[index].position = position;
        treeobj[index].prototypeIndex = index;
        treeobj[index].widthScale = Random.Range(0.8f, 1.1f);
        return treeobj[index];
    }
    private SplatPrototype CreateTextureObj(string path)
    {
        // Each ground texture repeats every 10 by 10 world units.
        return new SplatPrototype()
        {
            texture = (Texture2D)Resources.Load(path),
            tileSize = new Vector2(10, 10)
        };
    }
    /// <summary>
    /// Grows heights from the cell at (x, y), seeded at 0.1, over cells whose layer 0 code is 0 or
    /// 1010; other codes stay 0. For each level i from 1 to 39, pass k=0 spreads i/40 to every
    /// still-zero code-0 cell touching a raised cell. It repeats sweeps until nothing changes, up
    /// to 500 times. Pass k=1 then does the same for code-1010 cells with (i+1)/40. Each band of
    /// 1010 cells crossed from the seed therefore lifts the next code-0 region by one 1/40 step.
    /// </summary>
    private void createHeightMap(ref TerrainCreateData data, int x, int y)
    {
        // 高さを変更する
        float[,] post_map_height = new float[data.sizey, data.sizex];
        post_map_height[y, x] = 0.1f;
        float limit_height = 40f;
        for (int i = 1; i < limit_height; i++)
        {
            for (int k = 0; k < 2; k++)
            {//k==0 は主に段を平らにするための処理
                for (int j = 0; j < 500; j++)
                {
                    bool isChanged = false;
                    for (int height = 0; height < data.sizey; height++)
                    {
                        for (int width = 0; width < data.sizex; width++)
                        {
                            // Only the four direct neighbours count, and they are clamped at the
                            // borders, so an edge cell tests itself in place of the missing one.
                            if (post_map_height[Mathf.Max(height - 1, 0), width] > 0 ||
                                post_map_height[height, Mathf.Max(width - 1, 0)] > 0 ||
                                post_map_height[Mathf.Min(height + 1, data.sizey - 1), width] > 0 ||
                                post_map_height[height, Mathf.Min(width + 1, data.sizex - 1)] > 0)
                            {
                                if (k == 0)
                                {
                                    if (MapIdArray[height, width,0] == 0 && post_map_height[height, width] == 0)
                                    {
                                        post_map_height[height, width] = i / limit_height;
                                        isChanged = true;
                                    }
                                }
                                else
                                {

                                    if (MapIdArray[height, width,0] == 1010 && post_map_height[height, width] == 0)
                                    {
                                        post_map_height[height, width] = (i+1) / limit_height;
                                        isChanged = true;
                                    }

                                }
                            }
                        }
                    }
                    // A sweep with no change ends this pass, since the spread for this level is
                    // complete.
                    if (isChanged == false)
                    {
                        break;
                    }
                }
            }
        }

        for (int height = 0; height < data.sizey; height++)
        {
            for (int width = 0; width < data.sizex; width++)
            {
                // Doubling makes one step 0.05 of the terrain height, about 6.35 of its 127 units,
                // and raises the seed to 0.2.
                post_map_height[height, width] *= 2f;
            }
        }
        // The map is blurred twice before the code-based dips and once after, so the dips get
        // softened edges.
        average(ref post_map_height, data.sizex, data.sizey,2);

        for (int height = 0; height < data.sizey; height++)
        {
            for (int width = 0; width < data.sizex; width++)
            {
                //緑地・配置物・沼よけ
                if (MapIdArray[height, width,1] == 5070)
                {
                    post_map_height[height, width] -= 0.01f;
                }if (MapIdArray[height, width,1]== 3060)
                {
                    post_map_height[height, width] -=0.015f;
                }
                if (MapIdArray[height, width,2] == 1160)
                {
                    // A layer 2 code of 1160 drops the cell by 0.125, two and a half doubled
                    // steps; the 5070 and 3060 dips are much shallower.
                    post_map_height[height, width] -= 0.125f;
                }
            }
        }
        average(ref post_map_height, data.sizex, data.sizey, 1);

        data.heightMap = post_map_height;
    }
    /// <summary>
    /// Replaces each cell with the mean of its 3 by 3 block, repeated times over. Cells outside the
    /// grid are left out of both sum and count, so a corner averages 4 values and an edge cell 6.
    /// Because it works in place, each cell reads neighbours above and to the left that this pass
    /// has already smoothed.
    /// </summary>
    private void average(ref float[,] map, int x, int y, int times)
    {
        for (int j = 0; j < times; j++)
        {
            for (int k = 0; k < y; k++)
            {
                for (int t = 0; t < x; t++)
                {
                    float result = 0;
                    float count = 0;
                    for (int i = 0; i < 9; i++)
                    {
                        int xi = t + (i % 3 - 1);
                        int yi = k + (i / 3 - 1);

                        if (xi >= 0 && xi < x && yi >= 0 && yi < y)
                        {
                            result += map[yi, xi];
                            count++;
                        }
                    }
                    map[k, t] = result / count;
                }
            }
        }
    }
    /// <summary>
    /// Destroys the spawned stones, detaches the TerrainData from the terrain and then removes this
    /// component.
    /// </summary>
    public void DestroyObj()
    {
        foreach (GameObject g in MapGameObj)
        {
            GameObject.Destroy(g);
        }
        targetTerrain.terrainData = null;
        targetTerrain=null;
        GameObject.Destroy(this);
    }

    /// <summary>
    /// Returns the height fraction of cell (x, y), read as heightMap[y, x]. Coordinates are clamped
    /// into the grid, so (-3, 200) reads cell (0, 127); -1 means no terrain data exists yet.
    /// </summary>
    public float GetHeight(int x,int y)
    {
        if (data == null) return -1;
        if (x < 0) x = 0;
        if (y < 0) y = 0;
        if (x > data.sizex-1) x =data.sizex - 1;
        if (y > data.sizey-1) y =data.sizey - 1;
        return data.heightMap[y,x];
    }

    /// <summary>
    /// Unlike GetHeight this does no clamping, so x and y must be 0 to 127 and layer 0 to 9.
    /// </summary>
    public int GettextMapInfo(int x, int y,int layer)
    {
        return MapIdArray[y, x, layer];
    }
}
