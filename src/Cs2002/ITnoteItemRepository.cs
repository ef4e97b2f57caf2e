using System.Collections.Generic;
using cspModels.Cs2002;

namespace cspRepositories.Cs2002
{
    public interface ITnoteItemRepository
    {
        void Delete(IEnumerable<long> deleteIds);

        /// <summary>
        /// Deletes the items of the notes that match chart, date and kind.
        /// </summary>
        void Delete(string chart, string ymd, string kind);

        void DeleteByTnoteId(long tnoteId);

        IEnumerable<TnoteItem> FindByTnoteId(long tnoteId);

        TnoteItem FindOne(long tnoteId, int page);

        void Save(TnoteItem tnoteItem);

        /// <summary>
        /// Inserts one row per item in the list.
        /// </summary>
        void SaveAll(List<TnoteItem> tnoteItems);

        void Update(TnoteItem tnoteItem);
    }
}
