using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using dalridex.Wordpress.Data;

namespace dalridex.Wordpress
{
    /// <summary>
    /// Web requests and JSON reading shared by every API call.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Starts a GET of url on a new WebClient; completed is called with the answer.
        /// </summary>
        public static void Download(DownloadStringCompletedEventHandler completed, string url)
        {
            WebClient wc = new WebClient();
            wc.DownloadStringCompleted += completed;
            wc.DownloadStringAsync(new Uri(url));
        }

        /// <summary>
        /// Starts a POST of data to url on a new WebClient; completed is called with the answer.
        /// </summary>
        public static void Upload(UploadStringCompletedEventHandler completed, string url, string data)
        {
            WebClient wc = new WebClient();
            wc.UploadStringCompleted += completed;
            wc.UploadStringAsync(new Uri(url), data);
        }

        /// <summary>
        /// Reads a JSON answer into the data type T.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Reads a finished download into T; a failed or cancelled one gives a T with Status "error".
        /// </summary>
        public static T Result<T>(DownloadStringCompletedEventArgs e) where T : Response, new()
        {
            T item = new T();
            if (!e.Cancelled && e.Error == null)
            {
                item = Deserialize<T>(e.Result);
            }
            else
            {
                item.Status = "error";
            }
            return item;
        }
    }
}
