// Stand-in for MideRel.PriteRix.PriteRixUtil (the advertising id plugin): no device advertising id exists here, so
// it answers as a device with ad tracking off does, with the all-zero id.
namespace MideRel.PriteRix
{
    public static class PriteRixUtil
    {
        public static string GetAdvertisingIdentifier() => "00000000-0000-0000-0000-000000000000";
    }
}
