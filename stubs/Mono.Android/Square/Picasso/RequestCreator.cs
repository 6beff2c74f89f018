// Stand-in for the Square.Picasso binding's RequestCreator: fetches the image off the UI thread, sets it on the UI thread.
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Square.Picasso
{
    public class RequestCreator
    {
        static HttpClient sClient = new HttpClient();
        string mPath;

        internal RequestCreator(string path)
        {
            mPath = path;
        }

        // 뷰에는 마지막 요청의 이미지만 들어갑니다. 경로가 null 이면 이미지를 지우고, 실패하면 뷰는 그대로 둡니다.
        public void Into(ImageView target)
        {
            target.mRequest = this;
            if (mPath == null)
            {
                target.mDrawable = null;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    byte[] bytes = await sClient.GetByteArrayAsync(mPath);
                    UiQueue.Run(() =>
                    {
                        if (target.mRequest == this)
                            target.mDrawable = new Drawable { mSource = mPath, mSize = bytes.Length };
                    });
                }
                catch (HttpRequestException)
                {
                }
            });
        }
    }
}
