/*
 * The get_nonce answer: a Status from Response and the nonce string the server issued for a
 * controller and method, such as respond and submit_comment.
 */
using System.Runtime.Serialization;

namespace dalridex.Wordpress.Data
{
    /// <summary>
    /// Response for get_nonce.
    /// </summary>
    [DataContract]
    public class NonceItem : Response
    {
        private string _nonce;

        [DataMember(Name = "nonce")]
        public string Nonce
        {
            get
            {
                return _nonce;
            }
            set
            {
                if (value != _nonce)
                {
                    _nonce = value;
                    NotifyPropertyChanged("Nonce");
                }
            }
        }
    }
}
