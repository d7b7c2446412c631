/*
 * Supplies text for DevExpress printing and preview UI from the application's StringTable.
 * GetLocalizedString switches on the integer value of a PreviewStringId and returns the
 * StringTable entry for a fixed numeric key. Unlisted ids are deferred to the base
 * PreviewLocalizer. Many keys are shared by several ids, so one StringTable entry can label
 * several places at once. The class keeps no state between calls.
 */
using DevExpress.XtraPrinting.Localization;
using Localization2;


namespace Lorlelor
{
    public class CustomDXPreviewLocalizer : PreviewLocalizer
    {
        /// <summary>
        /// Blank lines group ids into blocks, but case order inside a block has no effect because
        /// the switch matches constant labels. The compiler rejects a repeated label, so each id
        /// maps to exactly one key.
        /// </summary>
        public override string GetLocalizedString(PreviewStringId id)
        {
            switch (id)
            {
                // Ids 2 and 1 reuse keys 70194 and 70186, which CustomDXEditorLocalizer returns
                // for its ids 0 and 1, so the same entry serves different integers in the two
                // enums.
                case (PreviewStringId)44: return StringTable.Get(70432);
                case (PreviewStringId)2: return StringTable.Get(70194);
                case (PreviewStringId)1: return StringTable.Get(70186);

                // Key 72126 here is returned again for ids 373, 363, 368, 325 and 338. Keys 72138,
                // 72150 and 71482 repeat across those same blocks, so editing one of these entries
                // changes every block together.
                case (PreviewStringId)343: return StringTable.Get(72126);
                case (PreviewStringId)344: return StringTable.Get(72138);
                case (PreviewStringId)345: return StringTable.Get(72150);
                case (PreviewStringId)349: return StringTable.Get(72168);
                case (PreviewStringId)348: return StringTable.Get(72180);
                case (PreviewStringId)346: return StringTable.Get(71482);
                case (PreviewStringId)347: return StringTable.Get(72192);
                case (PreviewStringId)357: return StringTable.Get(72204);

                // Key 72226 appears here for id 376 and again for ids 366, 371 and 328.
                case (PreviewStringId)373: return StringTable.Get(72126);
                case (PreviewStringId)376: return StringTable.Get(72226);
                case (PreviewStringId)374: return StringTable.Get(72138);
                case (PreviewStringId)375: return StringTable.Get(72150);
                case (PreviewStringId)380: return StringTable.Get(72240);
                case (PreviewStringId)379: return StringTable.Get(72252);
                case (PreviewStringId)378: return StringTable.Get(72268);
                case (PreviewStringId)377: return StringTable.Get(71482);
                case (PreviewStringId)381: return StringTable.Get(72284);
                case (PreviewStringId)361: return StringTable.Get(72306);

                case (PreviewStringId)363: return StringTable.Get(72126);
                case (PreviewStringId)366: return StringTable.Get(72226);
                case (PreviewStringId)364: return StringTable.Get(72138);
                case (PreviewStringId)365: return StringTable.Get(72150);
                case (PreviewStringId)367: return StringTable.Get(71482);
                // Ids 358, 362, 359, 354, 356 and 355 share this block with 363 to 367 but map to
                // keys not reused elsewhere in the switch.
                case (PreviewStringId)358: return StringTable.Get(72320);
                case (PreviewStringId)362: return StringTable.Get(72336);
                case (PreviewStringId)359: return StringTable.Get(72348);
                case (PreviewStringId)354: return StringTable.Get(72362);
                case (PreviewStringId)356: return StringTable.Get(72378);
                case (PreviewStringId)355: return StringTable.Get(72386);

                case (PreviewStringId)368: return StringTable.Get(72126);
                case (PreviewStringId)371: return StringTable.Get(72226);
                case (PreviewStringId)369: return StringTable.Get(72138);
                case (PreviewStringId)370: return StringTable.Get(72150);
                case (PreviewStringId)372: return StringTable.Get(71482);
                case (PreviewStringId)329: return StringTable.Get(72394);
                case (PreviewStringId)332: return StringTable.Get(72404);

                case (PreviewStringId)325: return StringTable.Get(72126);
                case (PreviewStringId)328: return StringTable.Get(72226);
                case (PreviewStringId)326: return StringTable.Get(72138);
                case (PreviewStringId)327: return StringTable.Get(72150);
                // Keys 72168, 72252, 72268 and 72192 in this block repeat entries returned for ids
                // 349 and 342, 379, 378 and 347 respectively.
                case (PreviewStringId)337: return StringTable.Get(72168);
                case (PreviewStringId)335: return StringTable.Get(72252);
                case (PreviewStringId)334: return StringTable.Get(72268);
                case (PreviewStringId)333: return StringTable.Get(71482);
                case (PreviewStringId)331: return StringTable.Get(72426);
                case (PreviewStringId)336: return StringTable.Get(72192);
                // Key 71850 is shared by ids 330, 392 and 307 across three blocks.
                case (PreviewStringId)330: return StringTable.Get(71850);

                case (PreviewStringId)384: return StringTable.Get(72438);
                case (PreviewStringId)388: return StringTable.Get(72446);
                case (PreviewStringId)387: return StringTable.Get(72454);
                case (PreviewStringId)386: return StringTable.Get(72462);
                case (PreviewStringId)385: return StringTable.Get(72470);
                case (PreviewStringId)389: return StringTable.Get(72480);
                case (PreviewStringId)391: return StringTable.Get(72488);
                case (PreviewStringId)390: return StringTable.Get(72496);
                case (PreviewStringId)396: return StringTable.Get(72506);
                // Keys 72514 and 72524 are returned again for ids 309 and 308 further down.
                case (PreviewStringId)394: return StringTable.Get(72514);
                case (PreviewStringId)393: return StringTable.Get(72524);
                case (PreviewStringId)392: return StringTable.Get(71850);
                case (PreviewStringId)395: return StringTable.Get(72532);

                // Ids 350 to 353 form a block whose four keys are each used only once.
                case (PreviewStringId)352: return StringTable.Get(72540);
                case (PreviewStringId)353: return StringTable.Get(72548);
                case (PreviewStringId)350: return StringTable.Get(72570);
                case (PreviewStringId)351: return StringTable.Get(72584);

                case (PreviewStringId)338: return StringTable.Get(72126);
                case (PreviewStringId)339: return StringTable.Get(72138);
                case (PreviewStringId)340: return StringTable.Get(72150);
                case (PreviewStringId)342: return StringTable.Get(72168);
                case (PreviewStringId)341: return StringTable.Get(71482);

                // Key 66760 is returned for five ids: 301, 616, 310, 313 and 628.
                case (PreviewStringId)300: return StringTable.Get(72594);
                case (PreviewStringId)301: return StringTable.Get(66760);
                case (PreviewStringId)287: return StringTable.Get(72614);
                // Id 306 reuses key 71958, which CustomDXEditorLocalizer returns for editor id 3.
                case (PreviewStringId)306: return StringTable.Get(71958);
                case (PreviewStringId)305: return StringTable.Get(72638);
                case (PreviewStringId)309: return StringTable.Get(72514);
                case (PreviewStringId)308: return StringTable.Get(72524);
                case (PreviewStringId)307: return StringTable.Get(71850);
                case (PreviewStringId)294: return StringTable.Get(72646);
                case (PreviewStringId)298: return StringTable.Get(70816);
                case (PreviewStringId)299: return StringTable.Get(72658);
                case (PreviewStringId)296: return StringTable.Get(72666);
                case (PreviewStringId)295: return StringTable.Get(72672);
                case (PreviewStringId)297: return StringTable.Get(72680);
                case (PreviewStringId)286: return StringTable.Get(71482);
                case (PreviewStringId)292: return StringTable.Get(72688);

                // Ids 614 and 616 lie outside the 286 to 396 range that most cases here cover, yet
                // they still match by exact integer value.
                case (PreviewStringId)614: return StringTable.Get(71614);
                case (PreviewStringId)616: return StringTable.Get(66760);

                case (PreviewStringId)311: return StringTable.Get(72700);
                case (PreviewStringId)312: return StringTable.Get(72728);
                case (PreviewStringId)310: return StringTable.Get(66760);
                case (PreviewStringId)314: return StringTable.Get(72740);
                case (PreviewStringId)316: return StringTable.Get(72764);
                case (PreviewStringId)317: return StringTable.Get(72804);
                case (PreviewStringId)315: return StringTable.Get(72832);
                case (PreviewStringId)313: return StringTable.Get(66760);
                case (PreviewStringId)293: return StringTable.Get(72866);

                case (PreviewStringId)624: return StringTable.Get(71822);
                case (PreviewStringId)627: return StringTable.Get(71830);
                case (PreviewStringId)626: return StringTable.Get(71564);
                case (PreviewStringId)628: return StringTable.Get(66760);
                case (PreviewStringId)625: return StringTable.Get(71842);
                case (PreviewStringId)615: return StringTable.Get(71654);

                case (PreviewStringId)291: return StringTable.Get(72878);
                case (PreviewStringId)288: return StringTable.Get(72898);

                // Ids 118, 136 and 167 each map to a key used nowhere else in the switch.
                case (PreviewStringId)118: return StringTable.Get(72936);
                case (PreviewStringId)136: return StringTable.Get(72954);
                case (PreviewStringId)167: return StringTable.Get(72962);
                // Any id not listed, including an integer with no matching enum member, is passed
                // to the base PreviewLocalizer. Removing a case therefore hands that id back to
                // the base class.
                default:
                    return base.GetLocalizedString(id);
            }
        }
    }
}
