/*
 * Button handler whose coroutine requests a screenshot file named screenShot.png and then waits
 * through three end-of-frame points.
 */
namespace SocialConnector
{

    using UnityEngine;
    using System.Collections;

    public class Tweet : MonoBehaviour
    {

        public void onclick()
        {
            StartCoroutine(Share());
        }

        private IEnumerator Share()
        {
            // もしスクリーンショットなどの画像を投稿したいのなら指定のファイルが保存されるまでyieldするといいかも。
            ScreenCapture.CaptureScreenshot("screenShot.png");
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }

    }

}
