/*
 * Two-valued scope enum; Federal is 0 and Local is 1 by default.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public enum Ambito
    {
        Federal,
        Local
    }
}
