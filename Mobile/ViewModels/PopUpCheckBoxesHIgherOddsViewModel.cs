/*
 * Exposes three translated labels, fetched again on every read, and copies two App flags into
 * public fields once, when the view model is built; later App changes do not reach them.
 */
namespace Mobile.ViewModels
{
    public class PopUpCheckBoxesHIgherOddsViewModel : BaseViewModel
    {
        public string PrifakjamPogolemi => Helpers.TranslationsStatic.CheckGetTranslation("OBPrifakjamPogolemi");
        public string PrifakjamPogolemiiPomali => Helpers.TranslationsStatic.CheckGetTranslation("OBPrifakjamPogolemiPomali");
        public string Izlezi => Helpers.TranslationsStatic.CheckGetTranslation("LMExit");
        public bool prifakjamPogolemi = App.PrifakjamPogolemiKvoti;
        public bool prifakjamPromeni = App.PrifakjamPromenetiKvoti;
    }
}
