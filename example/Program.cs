/*
 * Finds or creates the note for the chart, date, kind and user given on the command line, replaces
 * its pages with two generated ones, then prints the chart's notes, the note's pages and the tnote
 * columns of every database that has that table. The note and page repositories share one
 * accessor. The schema lookup gets its own, so a SetDbName call on it leaves the shared accessor's
 * database unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using cspModels.Cs2002;
using cspRefInterface;
using cspRepositories.Cs2002;
using cspRepositories.MySql;

namespace cspRepositories.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.WriteLine("usage: example <chart> <ymd as yyyyMMdd> <kind> <user>");
                return 1;
            }

            var connectionString = Environment.GetEnvironmentVariable("CSP_CONNECTION")
                ?? "Server=localhost;User ID=csp;Password=csp;Database=cs2002";
            var accessor = new DapperAccessor(connectionString);
            var notes = new TnoteRepository(accessor);
            var items = new TnoteItemRepository(accessor);
            var infoSchema = new InfoSchemaRepository(new DapperAccessor(connectionString));
            string chart = args[0], ymd = args[1], kind = args[2], userId = args[3];

            var note = notes.Find(chart, ymd, kind, userId);
            if (note == null)
            {
                // The new note's Id comes from a second Find rather than from the object passed to
                // Save.
                notes.Save(new Tnote { Chart = chart, Ymd = ymd, Kind = kind, UserId = userId });
                note = notes.Find(chart, ymd, kind, userId);
            }

            // Clearing the note's pages first makes a rerun replace them instead of adding more.
            items.DeleteByTnoteId(note.Id);
            // For the args c1 20240101 K u1 the image is the 16 bytes of "c1/20240101/K/u1", and
            // page 2 holds it twice, 32 bytes.
            var image = Encoding.UTF8.GetBytes(string.Join("/", args));
            items.SaveAll(new List<TnoteItem>
            {
                new TnoteItem { TnoteId = note.Id, Page = 1, Image = image },
                new TnoteItem { TnoteId = note.Id, Page = 2, Image = image.Concat(image).ToArray() }
            });

            Console.WriteLine($"notes of chart {chart}:");
            foreach (var chartNote in notes.FindByChart(chart))
            {
                Console.WriteLine($"  id {chartNote.Id}: {chartNote.Ymd} {chartNote.Kind} {chartNote.UserId}");
            }

            Console.WriteLine($"pages of note {note.Id}:");
            foreach (var item in items.FindByTnoteId(note.Id))
            {
                Console.WriteLine($"  page {item.Page}: {item.Image.Length} bytes");
            }

            foreach (var database in infoSchema.GetDatabasesByTable("tnote"))
            {
                Console.WriteLine($"{database}.tnote: {string.Join(", ", infoSchema.GetColumns(database, "tnote"))}");
            }

            return 0;
        }
    }
}
