/*
 * Reads and writes note rows in the tnote table; each row is identified by chart, a ymd date
 * string, kind and the owning user. Every method sends one SQL statement with its parameters to
 * the injected accessor. Deleting a note here touches only the tnote row, and its pages in
 * tnote_item are removed through the item repository.
 */
using System.Collections.Generic;
using cspModels.Cs2002;
using cspRefInterface.Interfaces;

namespace cspRepositories.Cs2002
{
    public class TnoteRepository : ITnoteRepository
    {
        private const string Table = "tnote";
        private readonly IDapperAccessor _accessor;


        public TnoteRepository(IDapperAccessor accessor)
        {
            _accessor = accessor;
        }


        public void Delete(long tnoteId)
        {
            var sql = @"
DELETE FROM tnote
WHERE id = @tnoteId";
            _accessor.DpExecute(sql, new
            {
                tnoteId
            });
        }


        public Tnote Find(string chart, string ymd, string kind, string userId)
        {
            // When userId is null, the user_id condition is left out, so a note of any user with
            // that chart, date and kind can be returned.
            var sql = @"
SELECT * FROM tnote
WHERE chart = @chart
AND ymd = @ymd
AND kind = @kind
" + (userId == null ? "" : "AND user_id = @userId") + " ";
            return _accessor.DpQueryFirst<Tnote>(sql, new
            {
                chart, ymd, kind, userId
            });
        }


        public IEnumerable<Tnote> FindByChart(string chart)
        {
            var sql = @"
SELECT id, chart, ymd, kind, user_id FROM tnote
WHERE chart = @chart
ORDER BY ymd DESC, kind";
            return _accessor.DpQuery<Tnote>(sql, new
            {
                chart
            });
        }


        public IEnumerable<Tnote> Find(string chart, string userId)
        {
            // The chart column is not selected, so the returned notes don't carry it back from the
            // row.
            var sql = @"
SELECT id, ymd, kind, user_id FROM tnote
WHERE chart = @chart
AND user_id = @userId
ORDER BY ymd DESC, kind";
            return _accessor.DpQuery<Tnote>(sql, new
            {
                chart,
                userId
            });
        }


        public long Save(Tnote tnote)
        {
            var sql = @"
INSERT INTO tnote (
  kind, chart, ymd, user_id
) VALUES (
  @Kind, @Chart, @Ymd, @UserId
)";
            return _accessor.DpExecute(sql, tnote);
        }


        public void Update(Tnote tnote)
        {
            var sql = @"
UPDATE tnote SET 
  kind = @Kind, 
  chart = @Chart, 
  ymd = @Ymd, 
  user_id = @UserId,
  updated_at = NOW()
WHERE id = @Id";
            _accessor.DpExecute(sql, tnote);
        }


        public IEnumerable<Tnote> FindByYmdRange(string startYmd, string endYmd)
        {
            // BETWEEN includes both bounds. With no ORDER BY, the order of the rows is left to the
            // database.
            var sql = @"
SELECT id, chart, ymd, kind, user_id FROM tnote
WHERE ymd BETWEEN @startYmd AND @endYmd";
            return _accessor.DpQuery<Tnote>(sql, new
            {
                startYmd,
                endYmd
            });
        }
    }
}
