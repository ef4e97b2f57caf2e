/*
 * One numbered page of a note, holding its image bytes.
 */
namespace cspModels.Cs2002
{
    public class TnoteItem
    {
        public long Id { get; set; }

        public long TnoteId { get; set; }

        public int Page { get; set; }

        public byte[] Image { get; set; }
    }
}
