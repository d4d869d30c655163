/*
 * Predicates that decide whether a RecordData is listed in the record list. Each subclass
 * overrides IsListup with one test, which matches every record, a genre, a service ID or a
 * keyword.
 */
namespace daldenia.PSXDTV.Record
{
    using System;
    using System.Linq;
    using daldenia.PSXDTV.DTV;

    /// <summary>
    /// 録画リストのフィルター
    /// </summary>
    abstract class RecordFilter
    {
        /// <summary>
        /// 指定した録画データがリストアップ可能かどうかを判定する
        /// </summary>
        /// <param name="rd"></param>
        /// <returns></returns>
        public abstract bool IsListup(RecordData rd);
    }


    /// <summary>
    /// すべての録画番組をリストアップするフィルター
    /// </summary>
    class RecordAllFilter : RecordFilter
    {
        public override bool IsListup(RecordData rd)
        {
            return true;
        }
    }


    /// <summary>
    /// 番組ジャンルによるフィルタ
    /// </summary>
    class RecordGenreFilter : RecordFilter
    {
        private byte genre_;

        public RecordGenreFilter(byte genre) { this.genre_ = genre; }

        public override bool IsListup(RecordData rd)
        {
            // A record matches when any entry's Genre1 equals the filter value; an empty but
            // non-null array matches nothing, even for 15.
            GenreData[] genres = rd.GetGenres();
            if (genres != null)
            {
                foreach (GenreData g in genres)
                {
                    if (g.Genre1 == genre_)
                    {
                        return true;
                    }
                }
            }
            else if (genre_ == 15)
            {   // その他
                return true;
            }
            return false;
        }
    }


    /// <summary>
    /// サービスによるフィルタ
    /// </summary>
    class RecordServiceFilter : RecordFilter
    {
        private ushort svcId_;

        public RecordServiceFilter(ushort serviceId) { svcId_ = serviceId; }

        public override bool IsListup(RecordData rd)
        {
            // Exact service ID match only.
            return (svcId_ == rd.Service.ServiceID);
        }
    }


    /// <summary>
    /// キーワードによるフィルタ
    /// </summary>
    class RecordKeywordFilter : RecordFilter
    {
        private string keyword_;

        public RecordKeywordFilter(string kw) { keyword_ = kw; }

        public override bool IsListup(RecordData rd)
        {
            // A null or empty keyword matches every record. Otherwise Contains is ordinal and
            // case-sensitive, so "news" matches the title "Evening news" but not "NEWS". Title is
            // searched without a null check, and Description only if it is non-null.
            if (String.IsNullOrEmpty(keyword_)) { return true; }
            if (rd.Title.Contains(keyword_))
            {
                return true;
            }
            else if (rd.Description != null && rd.Description.Contains(keyword_))
            {
                return true;
            }
            return false;
        }
    }
}
