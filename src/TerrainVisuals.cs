/*
 * Prepares the terrain when the scene starts. It draws a random angle, tints the terrain material
 * and, for levels above 4, turns the main and extra terrain pieces by that angle. It then forces
 * the desert background and makes sure an obstacle generator of that type is in place, keeping a
 * matching one found by name or replacing it. The SetBackground methods pair a background type
 * with an index into matching ground-material and fog-color arrays.
 */
using UnityEngine;


//Тут все махинации с лэндшафтом.
public class TerrainVisuals : MonoBehaviour
{
    //Ссылка на мат. для лэндшафта.
    [SerializeField]
    private Material _material;
    //Маты для разных типов ландшафта.
    [SerializeField]
    private Material[] _groundMaterials;

    //Цвета оставил про запас.
    private static float _rotation = 0;
    private static Color _color;
    private static bool _initialSet = false;

    [SerializeField]
    private int[] _colorLevelIndexes;
    [SerializeField]
    private Color[] _colors;
    [SerializeField]
    private Color[] _fogColors;

    [SerializeField]
    private Transform[] _additionalTerrains;

    //Рэндеры с ландшафтом, чтобы менять у них маты.

    [SerializeField]
    private Renderer[] _terrainRenderers;

    private static int _lastLevel;
    private static int _lastBackground;

    public void NewValues()
    {
        // The integer overload gives whole degrees from 0 to 359, and because the field is static
        // every instance shares the latest draw.
        _rotation = Random.Range(0, 360);
    }

    private void Start()
    {
        NewValues();

        RenderSettings.fog = false;
        _material.color = _color;
        // The same color is also written to the shader's _TintColor property, so shaders that read
        // that property get it too.
        _material.SetColor("_TintColor", _color);

        if (GameModel.Level > 4)
        {
            // Rotate defaults to local space, so the terrain turns about its own z axis, and the
            // extra pieces get the same angle so they stay aligned.
            transform.Rotate(0, 0, _rotation);

            for (int i = 0; i < _additionalTerrains.Length; i++)
            {
                _additionalTerrains[i].Rotate(0, 0, _rotation);
            }
        }

        Debug.Log("GameModel.Level = " + GameModel.Level);

        GameModel.BackgroundType = BackgroundTypes.Desert;

        GameObject generator = GameObject.Find("ObstaclesGenerator");

        // A generator found by name is kept only if its type matches; otherwise one is built from
        // a resource path such as Game/ObstaclesGeneratorDesert.
        if (generator == null || generator.GetComponent<ObstacleGeneratorRoot>().BackgroundType != GameModel.BackgroundType)
        {
            if (generator != null)
            {
                Destroy(generator);
            }
            generator = GameFactory.CreateGameObject("Game/ObstaclesGenerator" + GameModel.BackgroundType.ToString(), Vector3.zero, Quaternion.identity);

            // The new generator is renamed so GameObject.Find locates it by this name.
            generator.name = "ObstaclesGenerator";
            generator.GetComponent<ObstacleGeneratorRoot>().BackgroundType = GameModel.BackgroundType;
            generator.GetComponent<ObstacleGeneratorRoot>().Init();
        }

        // Runs Init on the generator now in place, whether it was kept or just created.
        if (generator != null)
        {
            generator.GetComponent<ObstacleGeneratorRoot>().Init();
        }

    }

    private void Update()
    {
        ;
    }

    private void SetBackgroundForest()
    {
        GameModel.BackgroundType = BackgroundTypes.Forest;
        SetTerrainRendererMaterials(2);
    }

    private void SetBackgroundIce()
    {
        GameModel.BackgroundType = BackgroundTypes.Ice;
        SetTerrainRendererMaterials(1);
    }

    private void SetBackgroundDesert()
    {
        GameModel.BackgroundType = BackgroundTypes.Desert;
        SetTerrainRendererMaterials(2);
    }

    private void SetBackgroundIceSpikes()
    {
        GameModel.BackgroundType = BackgroundTypes.IceSpikes;
        SetTerrainRendererMaterials(1);
    }

    private void SetBackgroundGrass()
    {
        GameModel.BackgroundType = BackgroundTypes.Grass;
        SetTerrainRendererMaterials(0);
    }

    private void SetBackgroundAlien()
    {
        GameModel.BackgroundType = BackgroundTypes.Alien;
        SetTerrainRendererMaterials(3);
    }

    private void SetBackgroundRocky()
    {
        GameModel.BackgroundType = BackgroundTypes.Rocky;
        SetTerrainRendererMaterials(4);
    }

    /// <summary>
    /// One index selects both the ground material and the fog color, so both arrays need entries up
    /// to it; Rocky uses 4 and needs five entries. sharedMaterial swaps the asset on each renderer
    /// without making per-renderer copies.
    /// </summary>
    private void SetTerrainRendererMaterials(int index)
    {
        for (int i = 0; i < _terrainRenderers.Length; i++)
        {
            _terrainRenderers[i].sharedMaterial = _groundMaterials[index];
        }
        RenderSettings.fogColor = _fogColors[index];
    }
}
