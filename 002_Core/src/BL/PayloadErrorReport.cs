/*
 * Keeps one error report for a page, with the creation time, the URL, the message and a hash that
 * Utils.GetMd5Hash computes from an MD5 instance over Url followed by Message. Equality and the
 * hash code use only that hash, so two reports for the same page and message are equal even when
 * their times or IsSent flags differ.
 */
using System;
using System.Security.Cryptography;
using Core.CoreUtils;

namespace Core.BL
{
    [Serializable]
    public class PayloadErrorReport
    {
        public DateTime Date { get; protected set; }
        public string Url { get; protected set; }
        public string Message { get; protected set; }
        public string Hash { get; protected set; }
        public bool IsSent { get; set; }

        public PayloadErrorReport( string Url, string Message )
        {
            Date = DateTime.Now;
            this.Url = Url;
            this.Message = Message;
            this.IsSent = false;
            Hash = this.ComputeHash();
        }

        /// <summary>
        /// The hash is computed once, in the constructor.
        /// </summary>
        private string ComputeHash()
        {
            using (MD5 md5 = MD5.Create())
            {
                return CoreUtils.Utils.GetMd5Hash(md5, this.Url + Message);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is PayloadErrorReport)
            {
                return (obj as PayloadErrorReport).Hash == Hash;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            return Hash.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Дата: {0}. Страница: {1}. Текст ошибки: {2}", Date.ToString(), Url, Message);
        }
    }
}
