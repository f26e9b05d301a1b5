using System;
using System.Collections;
using System.IO;
using System.Text;
using Elmevia;
using Elmevia.PinPad;
using std;
using Xunit;

// The tests share one stand-in pinpad.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class NativePruebas
{
    /// <summary>
    /// Follows NativeModule's layout: a capacity below 16 means the text is inline, otherwise the
    /// pointer at offset 0 is followed; the length at offset 16 bounds the bytes read.
    /// </summary>
    static string Texto(NativeBuffer* buffer)
    {
        byte* raw = (byte*)buffer;
        return Encoding.ASCII.GetString(*(int*)(raw + 20) < 16 ? raw : *(byte**)raw, *(int*)(raw + 16));
    }

    [Fact]
    public void VersionYVersionDll()
    {
        Hashtable salida = new Hashtable();
        API.getVersion(salida);
        Assert.Equal(typeof(API).Assembly.GetName().Version.ToString(), salida["version"]);
        NativeBuffer buffer = default;
        Assert.True(new Vx820Segura().versiondll(&buffer) == &buffer);
        Assert.Equal(salida["version"], Texto(&buffer));
        NativeBuffer.Release(&buffer);
    }

    [Theory]
    [InlineData("4111111111111111-largo")]
    [InlineData("corto")]
    public void CopiaYLibera(string texto)
    {
        NativeBuffer origenBuffer = default, copiaBuffer = default;
        NativeBuffer* origen = &origenBuffer, copia = &copiaBuffer;
        // A default buffer is all zeros, so TidyString first gives it capacity 15 and length 0.
        // Then "corto" (5 bytes) stays inline, while the 22-byte string exceeds 15, so
        // AssignString allocates 23 heap bytes and sets capacity 22.
        NativeModule.TidyString(origen, false, 0u);
        byte[] bytes = Encoding.ASCII.GetBytes(texto);
        fixed (byte* caracteres = bytes)
        {
            NativeModule.AssignString(origen, caracteres, (uint)bytes.Length);
        }
        NativeBuffer.CopyFrom(copia, origen);
        Assert.Equal(texto, Texto(copia));
        NativeBuffer.Release(copia);
        // Release leaves the copy in the empty inline state: capacity 15, length 0.
        Assert.Equal(15, *(int*)((byte*)copia + 20));
        Assert.Equal(0, *(int*)((byte*)copia + 16));
        // origen is the source here, and offset 99 exceeds its length of 5 or 22, so the range
        // check throws before anything is copied.
        Assert.Throws<ArgumentOutOfRangeException>(() => NativeModule.AssignString(copia, origen, 99u, 1u));
        NativeBuffer.Release(origen);
    }
}

public class ConectorPruebas
{
    [Fact]
    public void EnviaTransaccion()
    {
        Hashtable salida = new Hashtable();
        ConectorElmevia.sendTransaction(new Hashtable { ["url"] = Environment.GetEnvironmentVariable("ELMEVIA_URL"), ["monto"] = "150.00", ["tarjeta"] = "411111******1111" }, salida);
        Assert.Equal("00", salida["respuesta"]);
        Assert.Matches("^[0-9]{6}$", (string)salida["autorizacion"]);
    }

    [Fact]
    public void SinUrlFalla()
    {
        Assert.Throws<ElmeviaException>(() => ConectorElmevia.sendTransaction(new Hashtable { ["monto"] = "1" }, new Hashtable()));
    }
}

public class PinPadPruebas : IDisposable
{
    /// <summary>
    /// Typed as the base class so PreparaCadaModelo can swap in any model.
    /// </summary>
    PinPadVerifoneSegura pad = new Vx820Segura();
    string tarjeta = Environment.GetEnvironmentVariable("PINPAD_TARJETA");

    public void Dispose()
    {
        // Runs after every test, so the pad is released even when an assertion fails.
        pad.releaseDevice();
    }

    void Preparar()
    {
        pad.prepareDevice(new Hashtable { ["puerto"] = Environment.GetEnvironmentVariable("PINPAD_PUERTO") });
    }

    Hashtable LeerTarjeta()
    {
        Hashtable salida = new Hashtable();
        pad.readCard(new Hashtable { ["monto"] = "150.00" }, salida);
        return salida;
    }

    [Theory]
    [InlineData(typeof(Vx810Segura), "VX810Segura")]
    [InlineData(typeof(Vx820Segura), "VX820Segura")]
    [InlineData(typeof(Nurit293Segura), "NURIT293Segura")]
    [InlineData(typeof(SC5000Segura), "SC5000Segura")]
    public void PreparaCadaModelo(Type modelo, string identificador)
    {
        pad = (PinPadVerifoneSegura)Activator.CreateInstance(modelo);
        Preparar();
        Hashtable salida = new Hashtable();
        pad.getInformation(salida);
        Assert.Equal(identificador, salida["modelo"]);
        Assert.Equal("es", salida["idioma"]);
    }

    [Fact]
    public void SinPuertoFalla()
    {
        Assert.Throws<ElmeviaException>(() => pad.prepareDevice(new Hashtable()));
    }

    [Fact]
    public void DespliegaTextoYLibera()
    {
        Preparar();
        pad.displayText("Inserte tarjeta");
        Assert.Equal("Inserte tarjeta", File.ReadAllText(Environment.GetEnvironmentVariable("PINPAD_PANTALLA")));
        pad.releaseDevice();
        Assert.Equal("Dispositivo no inicializado", Assert.Throws<ElmeviaException>(() => pad.displayText("x")).Message);
        pad = new Vx810Segura();
        Preparar();
    }

    [Fact]
    public void Venta()
    {
        Preparar();
        pad.loadMasterKey(new Hashtable { ["llave"] = "0123456789ABCDEF" });
        // 999999 is not the card's prefix, so the reading reports excepcion "0".
        pad.loadExceptionBins(new Hashtable { ["bines"] = "999999" });
        pad.startTransaction();
        Hashtable tarjetaLeida = LeerTarjeta(), proceso = new Hashtable(), resultado = new Hashtable();
        pad.processTransaction(new Hashtable { ["monto"] = "150.00" }, proceso);
        pad.notifyResult(new Hashtable { ["respuesta"] = "00" }, resultado);
        pad.endTransaction();
        // Six digits, six asterisks, four digits: this holds only for a 16-digit PINPAD_TARJETA.
        Assert.Equal(tarjeta[..6] + "******" + tarjeta[^4..], tarjetaLeida["tarjeta"]);
        Assert.Equal("0", tarjetaLeida["excepcion"]);
        Assert.Matches("^[0-9A-F]{16}$", (string)proceso["criptograma"]);
        Assert.Equal("APROBADA", resultado["resultado"]);
        Assert.Equal("Sin transaccion abierta", Assert.Throws<ElmeviaException>(() => LeerTarjeta()).Message);
    }

    [Fact]
    public void Llaves()
    {
        Preparar();
        Hashtable primero = new Hashtable(), segundo = new Hashtable(), cancelado = new Hashtable();
        pad.loadMasterKey(new Hashtable { ["llave"] = "0123456789ABCDEF" });
        pad.getSelector(primero);
        pad.updateMasterKey(new Hashtable { ["llave"] = "FEDCBA9876543210" });
        pad.getSelector(segundo);
        pad.cancelLoadKey(new Hashtable());
        pad.getSelector(cancelado);
        Assert.Matches("^[0-9A-F]{6}$", (string)primero["selector"]);
        Assert.NotEqual(primero["selector"], segundo["selector"]);
        Assert.Equal("", cancelado["selector"]);
        // With the key cancelled the selector is empty, and updating a key that is not loaded
        // throws.
        Assert.Throws<ElmeviaException>(() => pad.updateMasterKey(new Hashtable { ["llave"] = "0123456789ABCDEF" }));
    }

    [Fact]
    public void BinesExcepcion()
    {
        Preparar();
        pad.loadMasterKey(new Hashtable { ["llave"] = "0123456789ABCDEF" });
        pad.loadExceptionBins(new Hashtable { ["bines"] = "999999" });
        // Adding the card's own six-digit prefix turns excepcion to "1".
        pad.updateExceptionBins(new Hashtable { ["bines"] = tarjeta[..6] });
        pad.startTransaction();
        Hashtable salida = LeerTarjeta();
        pad.endTransaction();
        Assert.Equal("1", salida["excepcion"]);
    }
}
