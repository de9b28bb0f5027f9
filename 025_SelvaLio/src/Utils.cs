/*
 * Exposes static loaders for the GUID list and changelist, each reusing one JsonSourceTarget
 * instance, and the in-place XOR that turns file bytes into text.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace SelvaLio
{
  public static class Utils
  {
    private static readonly byte[] _xorKey = Encoding.UTF8.GetBytes("XOR_KEY_PLACEHOLDER");

    private static readonly JsonGuids _guids = new JsonGuids();
    private static readonly JsonChangelist _changelist = new JsonChangelist();

    public static async Task<List<GuidData>> LoadGuids()
    {
      var guidWrapper = await _guids.Load();

      return guidWrapper.guids;
    }

    public static async Task<SoundbankChangelistData> LoadChangelistData() => await _changelist.Load();

    public static void XorByteArray(ref byte[] data, byte[] key)
    {
      // The key repeats cyclically: a 3-byte key XORs data[3] with key[0]; an empty key makes the
      // modulo throw.
      for (int i = 0, datumLength = data.Length, keyLength = key.Length; i < datumLength; i++)
      {
        data[i] ^= key[i % keyLength];
      }
    }

    public static string GetStringFromByteArray(ref byte[] data, byte[] key)
    {
      // XOR overwrites data in place, so the caller's array changes too.
      XorByteArray(ref data, _xorKey);

      string result = Encoding.UTF8.GetString(data);

      return result;
    }
  }
}
