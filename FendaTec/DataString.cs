namespace FendaTec
{
    /// <summary>
    /// Single-byte codes of the scale protocol, sent as one char each.
    /// </summary>
    public enum DataString
    {
        ENQ = 5,  //Enquire
        ACK = 6,  //ACKnowledge
        DC1 = 17, //DeviceControl1
        DC2 = 18  //DeviceControl2
    }
}
