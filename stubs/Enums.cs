// Stand-in for PowerPoint's object model: the enumerations that createFolio and the add-in name.
// Only the members they use; the values are this stand-in's own, but for MsoTriState, whose values
// the add-in's own copy shares.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1,
        msoTriStateToggle = -3,
        msoTriStateMixed = -2,
    }

    /// <summary>
    /// Office gives msoShapeTypeMixed the value -2 and msoMedia the value 16. Here the members just
    /// count up from 0 in the order listed.
    /// </summary>
    public enum MsoShapeType
    {
        msoShapeTypeMixed, msoAutoShape, msoCallout, msoCanvas, msoChart, msoComment, msoDiagram,
        msoEmbeddedOLEObject, msoFormControl, msoFreeform, msoGroup, msoInk, msoInkComment, msoLine,
        msoLinkedOLEObject, msoLinkedPicture, msoMedia, msoOLEControlObject, msoPicture,
        msoPlaceholder, msoScriptAnchor, msoSlicer, msoSmartArt, msoTable, msoTextBox, msoTextEffect
    }

    public enum MsoOrientation { msoOrientationMixed, msoOrientationHorizontal, msoOrientationVertical }

    public enum MsoHyperlinkType { msoHyperlinkRange, msoHyperlinkShape, msoHyperlinkInlineShape }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpMediaType { ppMediaTypeMixed, ppMediaTypeOther, ppMediaTypeSound, ppMediaTypeMovie }

    public enum PpActionType
    {
        ppActionMixed, ppActionNone, ppActionNextSlide, ppActionPreviousSlide, ppActionFirstSlide,
        ppActionLastSlide, ppActionHyperlink, ppActionPlay
    }

    public enum MsoAnimTriggerType
    {
        msoAnimTriggerMixed, msoAnimTriggerOnPageClick, msoAnimTriggerWithPrevious,
        msoAnimTriggerAfterPrevious, msoAnimTriggerOnShapeClick
    }

    public enum MsoAnimEffect
    {
        msoAnimEffectAppear, msoAnimEffectFade, msoAnimEffectFly, msoAnimEffectMediaPlay,
        msoAnimEffectMediaPause, msoAnimEffectMediaStop
    }

    public enum MsoAnimTextUnitEffect
    {
        msoAnimTextUnitEffectMixed, msoAnimTextUnitEffectByParagraph, msoAnimTextUnitEffectByWord,
        msoAnimTextUnitEffectByCharacter
    }

    public enum PpSlideLayout { ppLayoutTitle, ppLayoutText, ppLayoutTitleOnly, ppLayoutBlank }

    /// <summary>
    /// Office numbers these three 1, 32 and 24, in that order; here they are 0, 1 and 2.
    /// </summary>
    public enum PpSaveAsFileType { ppSaveAsPresentation, ppSaveAsPDF, ppSaveAsOpenXMLPresentation }

    /// <summary>
    /// Office gives XPS the value 1 and PDF the value 2; here they are 0 and 1.
    /// </summary>
    public enum PpFixedFormatType { ppFixedFormatTypeXPS, ppFixedFormatTypePDF }

    public enum PpFixedFormatIntent { ppFixedFormatIntentScreen, ppFixedFormatIntentPrint }

    public enum PpPrintHandoutOrder { ppPrintHandoutVerticalFirst, ppPrintHandoutHorizontalFirst }

    public enum PpPrintOutputType { ppPrintOutputSlides, ppPrintOutputNotesPages }

    public enum PpPrintRangeType { ppPrintAll, ppPrintSelection, ppPrintCurrent, ppPrintSlideRange }

    public enum PpEntryEffect { ppEffectNone, ppEffectMixed, ppEffectFade }

    public enum PpMediaTaskStatus { ppMediaTaskStatusNone, ppMediaTaskStatusInProgress, ppMediaTaskStatusQueued, ppMediaTaskStatusDone, ppMediaTaskStatusFailed }

    public enum PpParagraphAlignment { ppAlignLeft, ppAlignCenter, ppAlignRight }

    public enum PpBaselineAlignment { ppBaselineAlignBaseline, ppBaselineAlignTop, ppBaselineAlignCenter }

    public enum PpDirection { ppDirectionLeftToRight, ppDirectionRightToLeft }
}
