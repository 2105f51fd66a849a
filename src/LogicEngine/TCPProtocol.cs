using System;
using System.Net.Sockets;

namespace LogicEngine {
  /// <summary>
  /// Framing helpers for the binary command protocol: an 8-byte marker, a 4-byte number, a 4-byte
  /// payload size, then the payload whose first 8 bytes are the command id.
  /// </summary>
  public static class TcpProtocol {
    private static int                             seq        = 0;

    public static int GetComNum {
      get {
        // Resets shortly before int.MaxValue so Increment never wraps to a negative number; the
        // check and reset are separate steps, so two callers can both reset.
        if (seq > 2147482647) {
          System.Threading.Interlocked.Exchange(ref seq, 1);
        }

        return System.Threading.Interlocked.Increment(ref seq);
      }
    }

    /// <summary>
    ///   берем Communicate ID из команды
    ///   Первые 16 байт - стандартный заголовок
    ///   16 - 24: 8 байт Communicate ID
    /// </summary>
    public static unsafe long GetComID(byte[] data) {
      // Returns 0 when the array is null or shorter than 24 bytes, so 0 also means "no id".
      long res = 0;
      if (data != null && data.Length >= 24) fixed (byte* p = &data[16]) res = *(long*)p;

      return res;
    }


    /// <summary>
    /// Compares bytes 8..23 of both arrays as one 16-byte decimal, covering the number, size and
    /// command id fields; false if either array is null or shorter than 24.
    /// </summary>
    public static unsafe bool Compare16Byte(byte[] ar1, byte[] ar2) {
      if (ar1 != null && ar1.Length >= 24 && ar2 != null && ar2.Length >= 24) {
        decimal d2, d1;
        fixed (byte* p = &ar1[8]) d1 = *(decimal*)p;
        fixed (byte* p = &ar2[8]) d2 = *(decimal*)p;
        return d1 == d2;
      }

      return false;
    }


    public static         int                     MaxCommandSize = 1000000;               // 1 meg
    private static         long                    ComHeader      = 4455862531269868L;

    /// <summary>
    ///   Формируем только комманду id
    ///   В комманду включается 24 байта 8-хеадер 4 - размер ид +12 входит сам ид
    ///   8 байт следующая после ид запись
    /// </summary>
    /// <param name="id"></param>
    public static unsafe byte[] BuildComID(long id) {
      try {
        byte[] res = new byte[24];
        fixed (byte* p = &res[0]) *(long*)p = ComHeader;

        // Size field counts only the 8-byte id that follows the 16-byte header.
        fixed (byte* p = &res[12]) *(int*)p = 8;

        fixed (byte* p = &res[16]) *(long*)p = id;

        return res;
      } catch (System.Exception Exx) {
        Error.AddError(Exx);
        return null;
      }
    }

    /// <summary>
    ///   формирование пакета для передачи
    ///   в пакете 16-заголовок, 8-номер, 12-исходный заголовок, остальное команда для передачи
    /// </summary>
    /// <param name="comID"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static unsafe byte[] BuildCommand(long comID, byte[] data) {
      try {
        // Length is 16 header bytes plus 8 id bytes plus payload; a 10-byte payload gives a
        // 34-byte frame with size field 18.
        byte[] res = new byte[data.Length + 16 + 8];
        fixed (byte* p = &res[0]) *(long*)p = ComHeader;

        fixed (byte* p = &res[8]) *(int*)p = 0; // для нумерации

        fixed (byte* p = &res[12]) *(int*)p = data.Length + 8;

        fixed (byte* p = &res[16]) *(long*)p = comID;

        Array.Copy(data, 0, res, 24, data.Length);

        return res;
      } catch (System.Exception Exx) {
        Error.AddError(Exx);
        return null;
      }
    }

    /// <summary>
    ///   формирование пакета для передачи
    ///   в пакете 16-заголовок, 8-номер, 12-исходный заголовок, остальное команда для передачи
    /// </summary>
    /// <param name="comID"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static unsafe byte[] BuildCommand(long comID, byte[] data, int num, byte flag) {
      try {
        byte[] res = new byte[data.Length + 16 + 8];
        fixed (byte* p = &res[0]) *(long*)p = ComHeader;

        // Byte 7 is the top byte of the little-endian marker; GetCommand masks it off, so it
        // carries the flag without breaking header detection.
        res[7] = flag;
        fixed (byte* p = &res[8]) *(int*)p = num; // для нумерации

        fixed (byte* p = &res[12]) *(int*)p = data.Length + 8;

        fixed (byte* p = &res[16]) *(long*)p = comID;

        Array.Copy(data, 0, res, 24, data.Length);

        return res;
      } catch (System.Exception Exx) {
        Error.AddError(Exx);
        return null;
      }
    }
    private static unsafe int indexHeader(byte[] data) {
      if (data.Length > 8) {
        int index = 0;
        // Scans every offset at which a full 8-byte marker still fits; the flag byte is masked
        // off so frames of any series are found.
        while (index < data.Length - 8) {
          long marker;
          fixed (byte* p = &data[index]) marker = *(long*)p;
          if ((marker & 0x00FFFFFFFFFFFFFF) == ComHeader) return index;

          index++;
        }
      }

      return -1;
    }

    /// <summary>
    ///   получааем из буфера команду указанного размера
    ///   если размер заголовка не закончен, до дожидаемся остальных байт
    ///   если хеадера нету в буфере - затираем буфер
    /// </summary>
    /// <param name="data"></param>
    /// <param name="com"></param>
    /// <returns></returns>
    public static unsafe bool GetCommand(ref byte[] data, out byte[] com, out int comNum, out byte flag, out string err) {
      com = null;
      err = "";
      comNum = 0;
      flag = 0;
      try {
        // Fewer than 16 bytes cannot hold a full header, so the caller keeps the buffer and waits
        // for more data.
        if (data == null || data.Length < 16) return false;

        int sz = data.Length;
        long hd;
        fixed (byte* p = &data[0]) hd = *(long*)p;
        // Clears the flag byte so frames of any series match the marker.
        hd &= 0x00FFFFFFFFFFFFFF; // Старший байт показывает какой серии комманда
        int copy;
        if (hd != ComHeader) {
          int ind = indexHeader(data);
          if (ind > -1) {
            // Drops everything before the found marker so parsing restarts at a frame boundary.
            byte[] fromHeader = new byte[data.Length - ind];
            Buffer.BlockCopy(data, ind, fromHeader, 0, fromHeader.Length);
            data = fromHeader;
            err  = " garbage in data, header found " + sz;
            if (data.Length < 16) return false; // заголовок еще не приехал целиком
          } else {
            err = " garbage in data, header not found " + sz;
            // No marker anywhere means the whole buffer is discarded rather than kept growing.
            data = new byte[0];
            return false;
          } // если хеадера в теле не найдено - очищаем буфер
        }

        flag = data[7];
        fixed (byte* p = &data[8]) comNum = *(int*)p;

        fixed (byte* p = &data[12]) copy = *(int*)p;

        // An oversized or negative size field is treated as corruption and empties the buffer, so a
        // bad length cannot force a huge or invalid allocation.
        if (copy < 0 || copy > MaxCommandSize) {
          data = new byte[0];
          err  = " size is more Max " + sz;
          return false;
        } // если размер больше максимального - чистим буфер

        // Incomplete frame: the buffer is left as is and the call is repeated after the next read.
        if (copy > data.Length - 16) return false; // если размер еще не приехал - выходим и ждем еще

        // The returned command excludes the 16-byte header but includes the 8-byte command id.
        com = new byte[copy];                      // забираем комманду

        Array.Copy(data, 16, com, 0, com.Length);
        // Any bytes after this frame stay in the buffer as the start of the next one.
        if (data.Length - 16 - com.Length > 0) {
          byte[] rest = new byte[data.Length - 16 - com.Length];
          Array.Copy(data, 16 + com.Length, rest, 0, rest.Length);
          data = rest; // если в буфере еще что то есть, уменьшаем буфер
        } else data = new byte[0];

        return true;
      } catch (System.Exception EXX) {
        Error.AddError(EXX);
        return false;
      }
    }
  }
}
