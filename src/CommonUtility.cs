/*
 * Saves images as PNG files under the app's persistent data folder. They can come from a texture,
 * from a transform and its direct children composited into one image, or from a cropped and scaled
 * camera render. Every path ends in SaveTextureToLocal, and the steps that read pixels all swap
 * RenderTexture.active, because ReadPixels copies from the active render texture.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonUtility : MonoBehaviour
{
    /// <summary>
    /// 常用音效配置
    /// </summary>
    public static string SFX_BUTTON_CLICK = "CommonAudio/button_click";

    public static void SaveTextureToLocal(Texture2D texture, string fileName)
    {
        byte[] mybyte = texture.EncodeToPNG();
        // A null or empty PNG result means nothing is written.
        if (mybyte == null || mybyte.Length == 0) return;
        // No extension is added, so fileName must carry its own, and an existing file of that name
        // is overwritten.
        string fPath = Application.persistentDataPath + "/" + fileName;
        Debug.Log("path:" + fPath);
        System.IO.File.WriteAllBytes(fPath, mybyte);
    }

    /// <summary>
    /// Skips a target that has neither component, a disabled or empty SpriteRenderer, and a painter
    /// that is not initialized. The SpriteRenderer check comes first.
    /// </summary>
    private static void AddTargetTextureToList(ref List<Texture2D> list, Transform target, Vector2 saveSize)
    {
        Texture2D texture = null;
        if (null != target.GetComponent<SpriteRenderer>())
        {
            var spr = target.GetComponent<SpriteRenderer>();
            if (!spr.enabled) return;
            if (null == spr.sprite) return;
            // sprite.texture is the whole texture behind the sprite, not only the sprite's rect.
            texture = target.GetComponent<SpriteRenderer>().sprite.texture;
        }
        else if (null != target.GetComponent<RenderTexturePainter>())
        {
            var painter = target.GetComponent<RenderTexturePainter>();
            if (!painter.isInited) return;
            RenderTexture temp = painter.renderTexture;
            RenderTexture save = RenderTexture.active;
            RenderTexture.active = temp;
            texture = new Texture2D(target.GetComponent<RenderTexturePainter>().canvasWidth, target.GetComponent<RenderTexturePainter>().canvasHeight);
            texture.ReadPixels(new Rect(0, 0, temp.width, temp.height), 0, 0);
            texture.Apply();
            // The previous active render texture is restored.
            RenderTexture.active = save;
        }
        else
        {
            return;
        }
        int w = texture.width;
        int h = texture.height;
        // Both sides must be positive to resize, so (0,512) keeps the native size.
        if (saveSize.x > 0 && saveSize.y > 0)
        {
            w = (int)saveSize.x;
            h = (int)saveSize.y;
        }

        RenderTexture rt = RenderTexture.GetTemporary(w, h, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);
        // Blit stretches the source to the size of rt, for example 1024x512 to 256x256.
        Graphics.Blit(texture, rt);
        RenderTexture temp2 = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D texture2 = new Texture2D(w, h);
        texture2.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        texture2.Apply();
        RenderTexture.active = temp2;
        RenderTexture.ReleaseTemporary(rt);
        list.Add(texture2);
    }

    public static void SaveTarget(Transform target, string saveName, Vector2 saveSize)
    {

        // Layers go in order: the target first, then its direct children by sibling index.
        // Grandchildren are not read.
        List<Texture2D> resList = new List<Texture2D>();
        AddTargetTextureToList(ref resList, target, saveSize);
        for (int i = 0; i < target.childCount; i++)
        {
            AddTargetTextureToList(ref resList, target.GetChild(i), saveSize);
        }
        
        if (resList.Count == 0) return;

        Texture2D tex = resList[0];
        if (resList.Count > 1)
        {
            Texture2D tex_one = resList[0];
            Color[] px = tex_one.GetPixels();
            // res starts as transparent black. Each layer is lerped in by its own alpha, so red at
            // alpha 0.5 over the start gives (0.5,0,0,0.25).
            Color[] res = new Color[px.Length];
            for (int i = 0; i < resList.Count; i++)
            {
                Texture2D temp = resList[i];
                Color[] px_temp = temp.GetPixels();
                // Every layer is indexed up to the first layer's pixel count.
                for (int j = 0; j < res.Length; j++)
                {
                    res[j] = Color.Lerp(res[j], px_temp[j], px_temp[j].a);
                }
            }
            tex = new Texture2D(tex_one.width, tex_one.height);
            tex.SetPixels(res);
            tex.Apply();
        }
        SaveTextureToLocal(tex, saveName);

    }

    public static void SaveCameraCapture(Camera camera, string saveName, Vector2 renderSize, Vector2 saveFromPos, Vector2 saveSize, float scale)
    {

        Texture2D texture2 = GetCameraCaptureTexture(camera, renderSize, saveFromPos, saveSize, scale);
        SaveTextureToLocal(texture2, saveName);

    }
    public static Texture2D GetCameraCaptureTexture(Camera camera, Vector2 renderSize, Vector2 saveFromPos, Vector2 saveSize, float scale = 1f)
    {

        // Every size and offset is multiplied by scale. With scale 2, a render of 800x600 becomes
        // 1600x1200, and a crop at (100,50) of size 200x100 becomes a crop at (200,100) of size
        // 400x200.
        Rect rectReadPicture = new Rect(new Vector2(saveFromPos.x * scale, saveFromPos.y * scale), new Vector2(saveSize.x * scale, saveSize.y * scale));
        RenderTexture render = new RenderTexture((int)(renderSize.x * scale), (int)(renderSize.y * scale), 0);
        camera.targetTexture = render;
        camera.Render();
        RenderTexture.active = render;
        Texture2D texture2 = new Texture2D((int)rectReadPicture.width, (int)rectReadPicture.height, TextureFormat.RGBA32, false);
        texture2.ReadPixels(rectReadPicture, 0, 0);
        texture2.Apply();
        // The camera is detached so it draws to the screen again, and RenderTexture.active is set
        // to null rather than to its earlier value.
        camera.targetTexture = null;
        RenderTexture.active = null;
        // A new render texture is made on each call, so it is destroyed here.
        Destroy(render);
        return texture2;

    }

}
