/*
 * Declares lookups and writes for note rows keyed by chart, date, kind and user; the pages of each
 * note live in a separate repository.
 */
using System.Collections.Generic;
using cspModels.Cs2002;

namespace cspRepositories.Cs2002
{
    public interface ITnoteRepository
    {
        void Delete(long tnoteId);

        Tnote Find(string chart, string ymd, string kind, string userId);

        IEnumerable<Tnote> FindByYmdRange(string startYmd, string endYmd);

        IEnumerable<Tnote> Find(string chart, string userId);

        IEnumerable<Tnote> FindByChart(string chart);

        long Save(Tnote tnote);

        void Update(Tnote tnote);
    }
}
