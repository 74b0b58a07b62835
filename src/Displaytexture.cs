/*
 * Shows a terrain map texture in a RawImage, then positions and turns it. GenerateMap must run
 * first, because it stores the image and its RectTransform, which SetMapPos and SetRotation then
 * use.
 */
using UnityEngine;
using UnityEngine.UI;

public class Displaytexture : MonoBehaviour
{
    int zoom=1;
    public RawImage map;
    public RectTransform mapR;

    Color[] pixcels;

    public void GenerateMap(RawImage mp,int terrainid)
    {
        setinstance(mp);
      
        Texture2D Tex = Resources.Load("Textures/Maps/t_"+terrainid+"_0" ) as Texture2D;
        pixcels = Tex.GetPixels();

        Texture2D newTexture = new Texture2D(Tex.width, Tex.height);
        newTexture.SetPixels(pixcels);
        newTexture.Apply();
        map.texture = newTexture;      

    }
    void setinstance(RawImage mp)
    {
        map = mp;
        mapR = mp.GetComponent<RectTransform>();
     }

    public void SetMapPos(int px, int py,int Mapx, int Mapy)
    {
        mapR.anchorMax = new Vector2(0.5f, 0.5f);
        mapR.anchorMin = new Vector2(0.5f, 0.5f);
        // The pivot is the position as a fraction of the map size. For example, px 100 with Mapx
        // 400 gives 0.25.
        mapR.pivot = new Vector2(px/(float)Mapx, py/(float)Mapy);
    }
    public void SetRotation(Quaternion charamove)
    {
        mapR.transform.rotation = new Quaternion(0, 0, charamove.y, charamove.w);
    }
}
