/*
 * Head shapes of the legacy editor's sprites.
 */
public enum HeadType
{
    Long,
    Chin,
    Normal,
    Round,
    Triangular
}
