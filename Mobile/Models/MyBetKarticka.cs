/*
 * Empty internal class with no members or behaviour.
 */
namespace Mobile.Models
{
    class MyBetKarticka
    {
    }
}
