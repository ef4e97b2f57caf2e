/*
 * Stores the pages of a note in the tnote_item table, where each row is tied to its note by
 * tnote_id and ordered by page. Every method builds one SQL statement and hands it, with its
 * parameters, to the injected accessor, which runs it. No state is kept beyond that accessor. Save
 * wraps a single item in a list, so single and bulk inserts share one statement.
 */
using System.Collections.Generic;
using cspModels.Cs2002;
using cspRefInterface.Interfaces;

namespace cspRepositories.Cs2002
{
    public class TnoteItemRepository : ITnoteItemRepository
    {
        private const string Table = "tnote_item";
        private readonly IDapperAccessor _accessor;


        public TnoteItemRepository(IDapperAccessor accessor)
        {
            _accessor = accessor;
        }


        public void Delete(IEnumerable<long> deleteIds)
        {
            var sql = @"
DELETE FROM tnote_item
WHERE id IN @deleteIds";
            _accessor.DpExecute(sql, new
            {
                deleteIds
            });
        }


        /// <summary>
        /// No user filter is applied, so this removes the items of matching notes for every user.
        /// </summary>
        public void Delete(string chart, string ymd, string kind)
        {
            // Removes the items of the notes that match chart, date and kind, through tnote_id.
            var sql = @"
DELETE FROM tnote_item
WHERE tnote_id IN (
SELECT id FROM tnote
WHERE chart = @chart
AND ymd = @ymd
AND kind = @kind
)";
            _accessor.DpExecute(sql, new
            {
                chart, ymd, kind
            });
        }


        public void DeleteByTnoteId(long tnoteId)
        {
            var sql = @"
DELETE FROM tnote_item
WHERE tnote_id = @tnoteId";
            _accessor.DpExecute(sql, new
            {
                tnoteId
            });
        }


        public IEnumerable<TnoteItem> FindByTnoteId(long tnoteId)
        {
            var sql = @"
SELECT * FROM tnote_item
WHERE tnote_id = @tnoteId
ORDER BY page";
            return _accessor.DpQuery<TnoteItem>(sql, new
            {
                tnoteId
            });
        }


        public TnoteItem FindOne(long tnoteId, int page)
        {
            // For tnote id 5 and page 2, this yields the one item for that page; the first match
            // is returned.
            var sql = @"
SELECT * FROM tnote_item
WHERE tnote_id = @tnoteId
AND page = @page
ORDER BY page";
            return _accessor.DpQueryFirst<TnoteItem>(sql, new
            {
                tnoteId,
                page
            });
        }


        public void Save(TnoteItem tnoteItem)
        {
            SaveAll(new List<TnoteItem> { tnoteItem });
        }


        public void SaveAll(List<TnoteItem> tnoteItems)
        {
            // Only tnote_id, page and image are written; the row id is not supplied here.
            var sql = @"
INSERT INTO tnote_item (
  tnote_id, page, image
) VALUES (
  @TnoteId, @Page, @Image
)";
            _accessor.DpExecute(sql, tnoteItems);
        }


        public void Update(TnoteItem tnoteItem)
        {
            // The item must carry its Id. The tnote_id column is not changed, and updated_at takes
            // the database server's current time.
            var sql = @"
UPDATE tnote_item SET 
  page = @Page, 
  image = @Image,
  updated_at = NOW()
WHERE id = @Id";
            _accessor.DpExecute(sql, tnoteItem);
        }
    }
}
