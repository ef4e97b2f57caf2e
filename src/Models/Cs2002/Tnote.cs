/*
 * Data row of one note, keyed by id, with kind, chart, yyyyMMdd date and user.
 */
namespace cspModels.Cs2002
{
    public class Tnote
    {
        public long Id { get; set; }

        public string Kind { get; set; }

        public string Chart { get; set; }

        public string Ymd { get; set; }

        public string UserId { get; set; }
    }
}
