/*
 * Plain holder for an Id, an IgriIds string, an optional TezinaGrupiIgri and an IgraWebGrupaNaziv.
 */
namespace MobileCommon
{
    public class IgriWebGrupiViewMOdel
    {
        public int Id { get; set; }
        public string IgriIds { get; set; }
        public int? TezinaGrupiIgri { get; set; }
        public string IgraWebGrupaNaziv { get; set; }
    }
}
