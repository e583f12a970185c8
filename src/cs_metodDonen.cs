/*
 * Pairs a success flag with a dynamically typed result returned by a method.
 */
namespace ikas_entegrasyon
{
    public class cs_metodDonen
    {
        public bool durum { get; set; }
        public dynamic deger { get; set; }
    }
}
