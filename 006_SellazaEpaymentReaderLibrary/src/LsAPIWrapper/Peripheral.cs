/*
 * Device model identifiers with explicit numeric codes; every member has a distinct value, so each
 * code maps back to exactly one model.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum Peripheral
    {
        LS_40_USB = 40,
        LS_100_USB = 100,
        LS_100_RS232 = 101,
        LS_100_ETH_SP = 109,
        LS_100_ETH = 110,
        LS_150_USB = 150,
        LS_200_USB = 201,
        LS_5xx_SCSI = 500,
        LS_515_USB = 502,
        LS_520_USB = 520,
        LS_800_USB = 801 
    }
}
