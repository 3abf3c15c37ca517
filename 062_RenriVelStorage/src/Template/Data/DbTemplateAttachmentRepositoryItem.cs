/*
 * Represents a database-backed template attachment whose content is loaded lazily from its
 * repository. The base is built with null content, so the Content getter first uses content
 * already set on the base. Otherwise it reuses a ScatteredMemoryStream held only by a weak
 * reference, and reloads it from the store once garbage collection frees it. Callers get the
 * result of CreateNewStream, never the cached buffer itself.
 */
using System;
using System.IO;
using RenriVel.Streams;

namespace RenriVel.Storage.Template.Data
{
    /// <summary>
    /// 表示基于数据库的模板附件仓储项类
    /// </summary>
    class DbTemplateAttachmentRepositoryItem : TemplateAttachmentRepositoryItem
    {
        /// <summary>
        /// Store that loads the content on demand; assigned once in the constructor.
        /// </summary>
        private readonly DbTemplateRepository store = null;

        /// <summary>
        /// 初始化 <see cref="DbTemplateAttachmentRepositoryItem"/> 类的新实例
        /// </summary>
        /// <param name="oid">附件对象唯一标识</param>
        /// <param name="parentId">父项唯一标识</param>
        /// <param name="store">模板仓储</param>
        /// <param name="fileName">附件文件名</param>
        /// <param name="size">附件文件大小</param>
        /// <param name="contentId">附件内容 ID</param>
        /// <param name="contentType">附件内容类型</param>
        public DbTemplateAttachmentRepositoryItem(UInt64 oid, UInt64 parentId, DbTemplateRepository store, String fileName, Int64 size,
            String contentId, String contentType)
            : base(oid, fileName, size, null, contentId, contentType)
        {
            this.store = store;
        }

        /// <summary>
        /// 附件内容弱引用
        /// </summary>
        protected WeakReference contentCache;

        /// <summary>
        /// 附件内容
        /// </summary>
        public override Stream Content
        {
            get
            {
                var content = base.Content;

                // 保存附件内容的流对象被抢先初始化
                if (content != null && content != Stream.Null)
                    return content;

                // 返回附件内容
                var source = this.contentCache?.Target as ScatteredMemoryStream;

                if (source == null)
                {
                    source = this.store.LoadAttachmentContent(this);

                    // A null load is not cached, so the next read asks the store again.
                    if (source != null)
                        this.contentCache = new WeakReference(source);
                }

                // Stream.Null stands in when nothing could be loaded, so callers never receive
                // null.
                return source?.CreateNewStream() ?? Stream.Null;
            }
        }
    }
}
