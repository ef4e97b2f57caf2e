/*
 * Integration tests that run the note, page and schema repositories against a live MySQL database,
 * taken from CSP_CONNECTION or a local default. They check lookups, ordering, updates and deletes
 * by reading rows back after each write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cspModels.Cs2002;
using cspRefInterface;
using cspRepositories.Cs2002;
using cspRepositories.MySql;
using Xunit;

namespace cspRepositories.Tests
{
    public class RepositoryTests
    {
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("CSP_CONNECTION")
            ?? "Server=localhost;User ID=csp;Password=csp;Database=cs2002";
        private readonly TnoteRepository _notes = new TnoteRepository(new DapperAccessor(ConnectionString));
        private readonly TnoteItemRepository _items = new TnoteItemRepository(new DapperAccessor(ConnectionString));


        private static string NewChart()
        {
            // Unique per call, so rows from earlier runs do not show up in this test's lookups.
            return "c" + Guid.NewGuid().ToString("N");
        }


        /// <summary>
        /// Creates a u1 note dated 20240101 and reads its Id back; deletes by chart, date and kind
        /// depend on that fixed date.
        /// </summary>
        private long NewNoteId(string chart, string kind)
        {
            _notes.Save(new Tnote { Chart = chart, Ymd = "20240101", Kind = kind, UserId = "u1" });
            return _notes.Find(chart, "20240101", kind, "u1").Id;
        }


        [Fact]
        public void NoteIsSavedFoundUpdatedAndDeleted()
        {
            var chart = NewChart();
            Assert.Equal(1, _notes.Save(new Tnote { Chart = chart, Ymd = "20260101", Kind = "K", UserId = "u1" }));
            var note = _notes.Find(chart, "20260101", "K", "u1");
            Assert.Equal("u1", note.UserId);
            // A null user matches the note of any user, while a different user finds nothing.
            Assert.Equal(note.Id, _notes.Find(chart, "20260101", "K", null).Id);
            Assert.Null(_notes.Find(chart, "20260101", "K", "u2"));

            note.Kind = "K2";
            // The same Id then turns up under the new kind, so Update changes the row in place
            // rather than adding one.
            _notes.Update(note);
            Assert.Equal(note.Id, _notes.Find(chart, "20260101", "K2", "u1").Id);
            _notes.Delete(note.Id);
            Assert.Null(_notes.Find(chart, "20260101", "K2", null));
        }


        [Fact]
        public void NotesAreListedByChartByUserAndByYmdRange()
        {
            var chart = NewChart();
            // Dates are saved out of order, and the oldest belongs to u2, so both sorting and user
            // filtering are checked.
            foreach (var ymd in new[] { "20250102", "20250104", "20250101", "20250103" })
            {
                _notes.Save(new Tnote { Chart = chart, Ymd = ymd, Kind = "K", UserId = ymd == "20250101" ? "u2" : "u1" });
            }

            Assert.Equal(new[] { "20250104", "20250103", "20250102", "20250101" }, _notes.FindByChart(chart).Select(n => n.Ymd));
            Assert.Equal(new[] { "20250104", "20250103", "20250102" }, _notes.Find(chart, "u1").Select(n => n.Ymd));
            // Unlike the four-argument Find, the chart-and-user Find with a null user returns
            // nothing.
            Assert.Empty(_notes.Find(chart, null));
            // The range query spans all charts, so results are narrowed to this chart and sorted
            // before comparing; both end dates are included.
            var range = _notes.FindByYmdRange("20250102", "20250103").Where(n => n.Chart == chart);
            Assert.Equal(new[] { "20250102", "20250103" }, range.Select(n => n.Ymd).OrderBy(ymd => ymd));
        }


        [Fact]
        public void PagesAreSavedFoundAndUpdated()
        {
            var tnoteId = NewNoteId(NewChart(), "K");
            // Pages are saved out of order to show that FindByTnoteId returns them by ascending
            // page.
            _items.SaveAll(new List<TnoteItem>
            {
                new TnoteItem { TnoteId = tnoteId, Page = 2, Image = new byte[] { 2 } },
                new TnoteItem { TnoteId = tnoteId, Page = 1, Image = new byte[] { 1 } }
            });
            _items.Save(new TnoteItem { TnoteId = tnoteId, Page = 3, Image = new byte[] { 3, 3 } });

            var items = _items.FindByTnoteId(tnoteId).ToList();
            Assert.Equal(new[] { 1, 2, 3 }, items.Select(i => i.Page));
            Assert.Equal(tnoteId, items[2].TnoteId);
            Assert.Equal(new byte[] { 3, 3 }, items[2].Image);
            Assert.Null(_items.FindOne(tnoteId, 4));

            // Changing the page number of an existing item moves it: page 4 then exists and page 1
            // no longer does.
            items[0].Page = 4;
            items[0].Image = new byte[] { 4 };
            _items.Update(items[0]);
            Assert.Equal(new byte[] { 4 }, _items.FindOne(tnoteId, 4).Image);
            Assert.Null(_items.FindOne(tnoteId, 1));
        }


        [Fact]
        public void PagesAreDeletedByIdsByNoteAndByChartYmdKind()
        {
            var chart = NewChart();
            var tnoteId = NewNoteId(chart, "A");
            var otherId = NewNoteId(chart, "B");
            var keptId = NewNoteId(chart, "C");
            // Six pages spread over notes A, B and C; none has an Image set.
            _items.SaveAll(new[] { (tnoteId, 1), (tnoteId, 2), (tnoteId, 3), (otherId, 1), (otherId, 2), (keptId, 1) }
                .Select(p => new TnoteItem { TnoteId = p.Item1, Page = p.Item2 }).ToList());

            var pages = _items.FindByTnoteId(tnoteId).ToList();
            _items.Delete(new[] { pages[0].Id, pages[1].Id });
            Assert.Equal(new[] { 3 }, _items.FindByTnoteId(tnoteId).Select(i => i.Page));
            // Deletes only note B's pages, since A and C share the chart and date but differ in
            // kind.
            _items.Delete(chart, "20240101", "B");
            Assert.Empty(_items.FindByTnoteId(otherId));
            Assert.Single(_items.FindByTnoteId(tnoteId));
            _items.DeleteByTnoteId(tnoteId);
            Assert.Empty(_items.FindByTnoteId(tnoteId));
            Assert.Single(_items.FindByTnoteId(keptId));
        }


        [Fact]
        public void InformationSchemaListsColumnsAndDatabases()
        {
            var infoSchema = new InfoSchemaRepository(new DapperAccessor(ConnectionString));
            var columns = new[] { "chart", "id", "kind", "updated_at", "user_id", "ymd" };
            // Column names are sorted before comparing because the query's order is not asserted.
            Assert.Equal(columns, infoSchema.GetColumns("cs2002", "tnote").OrderBy(c => c));
            Assert.Contains("cs2002", infoSchema.GetDatabasesByTable("tnote"));
            // An unknown table or database yields an empty list, not an error.
            Assert.Empty(infoSchema.GetColumns("cs2002", "missing"));
            Assert.Empty(infoSchema.GetColumns("missing", "tnote"));
            Assert.Empty(infoSchema.GetDatabasesByTable("missing"));
        }
    }
}
