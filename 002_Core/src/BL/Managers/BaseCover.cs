/*
 * Stores an object as a compressed binary blob in a row with an auto-incremented key. Writing
 * serializes the object to bytes and then zips them into PackedBinaryData. Reading unzips first
 * and then deserializes to whatever type the caller names. Async and blocking variants run the
 * same two steps.
 */
using System;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace Core.BL.Managers
{
    [Serializable]
    public class BaseCover<T>
    {
        #region Convenient propeties
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Zipped serialized bytes. Stays null until a Set method or the Args constructor fills it.
        /// </summary>
        public byte[] PackedBinaryData { get; set; }
        #endregion

        #region GetCover, SetCover
        /// <summary>
        /// Runs the write path backwards, so the unzip has to come before the deserialize. TCast is
        /// chosen per call rather than taken from T.
        /// </summary>
        public async Task<TCast> GetCover<TCast>()
        {
            var buffer = await Packer.UnzipAsync(this.PackedBinaryData);
            return await Serializer.BinaryDeserializeObjectAsync<TCast>(buffer);
        }
        public async Task SetPackedBinaryDataFromArgsAsync(Object Args)
        {
            var buffer = await Serializer.BinarySerializeObjectAsync(Args);
            this.PackedBinaryData = await Packer.ZipAsync(buffer);
        }

        /// <summary>
        /// This is the blocking form, which lets the Args constructor pack its argument without
        /// awaiting.
        /// </summary>
        public void SetPackedBinaryDataFromArgs(Object Args)
        {
            var buffer = Serializer.BinarySerializeObject(Args);
            this.PackedBinaryData = Packer.Zip(buffer);
        }
        #endregion

        #region ctor
        public BaseCover() { }
        public BaseCover(Object Args)
        {
            SetPackedBinaryDataFromArgs(Args);
        }
        #endregion
    }
}
