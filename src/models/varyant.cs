using System;

namespace ikas_entegrasyon.models
{
    public class varyant
    {
        public Guid varyantId { get; set; }
        public string renkKodu { get; set; }
        public string renkAciklama { get; set; }
        public string bedenKodu { get; set; }
        public int envanter { get; set; }
        public string barkod { get; set; }
    }
}
