namespace TORTEZA.PSTWriter
{
    /// <summary>
    /// The ways Redemption imports an RFC822 (EML) file into an item.
    /// </summary>
    public enum PSTFormatsType
    {
        olRFC822 = (int)Redemption.rdoSaveAsType.olRFC822,
        olRFC822_Redemption = (int)Redemption.rdoSaveAsType.olRFC822_Redemption,
        olRFC822_Outlook = (int)Redemption.rdoSaveAsType.olRFC822_Outlook
    }
}
