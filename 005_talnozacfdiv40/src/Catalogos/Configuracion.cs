/*
 * Holds the folder the catalogue JSON files are read from and the file name of each catalogue.
 * basePath finds the folder lazily on first read by probing candidate folders for the cPais file,
 * then caches it; PathOf joins that folder with one of the file-name fields. All fields are public
 * and writable, so assigning basePath before the first lookup skips the search, and changing cPais
 * changes which file serves as the probe.
 */
using System;
using System.IO;

namespace talnoza.cfdi.v40.Catalogos
{
    public static class Configuracion
    {
        /// <summary>
        /// Cached folder; while it is empty or blank no folder has been found or set, so the next
        /// read of basePath searches again.
        /// </summary>
        static string _basePath = "";

        /// <summary>
        /// En este parámetro indica la localización en donde se leerán los archivos de catálogos del SAT.
        /// </summary>
        public static string basePath
        {
            get
            {
                // A folder found earlier or assigned through the setter wins, so the search below
                // runs only while nothing is cached.
                if (!string.IsNullOrWhiteSpace(_basePath)) return _basePath;
                // Buscar en la carpeta de ejecución del proceso
                string baseFolder = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                // A folder counts as the catalogue folder only when the cPais file exists in it;
                // the other catalogue files are not checked.
                if (System.IO.File.Exists(System.IO.Path.Combine(baseFolder, cPais)))
                {
                    _basePath = baseFolder;
                    return _basePath;
                }
                // Buscar en la carpeta común /all users/talnoza
                baseFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talnoza", "machine", "winshell", "v10");
                if (System.IO.File.Exists(System.IO.Path.Combine(baseFolder, cPais)))
                {
                    _basePath = baseFolder;
                    return _basePath;
                }
                // Buscar en la carpeta del programa
                baseFolder = @"..\..\..\catalogo_sat";
                if (System.IO.File.Exists(System.IO.Path.Combine(baseFolder, cPais)))
                {
                    _basePath = baseFolder;
                }
                // When no candidate holds cPais, _basePath keeps its blank value, so the caller
                // receives it and the next read repeats all three probes.
                return _basePath;
            }
            // A folder set here (the host's setting) is used as is, and the search is skipped.
            set { _basePath = value; }
        }

        /// <summary>
        /// Estos archivos JSON contienen información permanente y están disponibles para todos los usuarios del equipo
        /// </summary>

        public static string cAduana = "sat.c_Aduana.json";
        /// <summary>
        /// Catalogue file names, each joined to basePath by PathOf; they are static and writable,
        /// so a host can change a name before that file is loaded.
        /// </summary>
        public static string cClaveProdServ = "sat.c_ClaveProdServ.json";
        public static string cClaveUnidad = "sat.c_ClaveUnidad.json";
        public static string cCodigoPostal1 = "sat.c_CodigoPostal_Parte_1.json";
        public static string cCodigoPostal2 = "sat.c_CodigoPostal_Parte_2.json";
        public static string cColonia1 = "sat.C_Colonia_1.json";
        public static string cColonia2 = "sat.C_Colonia_2.json";
        public static string cColonia3 = "sat.C_Colonia_3.json";
        public static string cEstado = "sat.c_Estado.json";
        public static string cExportacion = "sat.c_Exportacion.json";
        public static string cFormaPago = "sat.c_FormaPago.json";
        public static string cImpuesto = "sat.c_Impuesto.json";
        public static string cLocalidad = "sat.C_Localidad.json";
        public static string cMeses = "sat.C_Meses.json";
        public static string cMetodoPago = "sat.c_MetodoPago.json";
        public static string cMoneda = "sat.c_Moneda.json";
        public static string cMunicipio = "sat.C_Municipio.json";
        public static string cNumPedimentoAduana = "sat.c_NumPedimentoAduana.json";
        public static string cObjetoImp = "sat.c_ObjetoImp.json";
        /// <summary>
        /// Besides naming its catalogue, cPais is the marker file basePath looks for when choosing
        /// a folder.
        /// </summary>
        public static string cPais = "sat.c_Pais.json";
        public static string cPatenteAduanal = "sat.c_PatenteAduanal.json";
        public static string cPeriodicidad = "sat.c_Periodicidad.json";
        public static string cRegimenFiscal = "sat.c_RegimenFiscal.json";
        public static string cTasaCuota = "sat.c_TasaCuota.json";
        public static string cTipoCFDI = "sat.c_TipoDeComprobante.json";
        public static string cTipoFactor = "sat.c_TipoFactor.json";
        public static string cTipoRelacion = "sat.c_TipoRelacion.json";
        public static string cUsoCFDI = "sat.c_UsoCFDI.json";

        /// <summary>
        /// The entries below follow the same pattern of a bare file name with no folder; blank
        /// lines only separate groups.
        /// </summary>
        public static string cCveRetenc = "sat.c_CveRetenc.json";
        public static string cEjercicio = "sat.c_Ejercicio.json";
        public static string cEntidadesFederativas = "sat.c_EntidadesFederativas.json";
        public static string cPaisR = "sat.c_PaisR.json";
        public static string cPeriodicidadR = "sat.c_PeriodicidadR.json";
        public static string cPeriodo = "sat.c_Periodo.json";
        public static string cTipoContribuyenteSujetoRetenc = "sat.c_TipoContribuyenteSujetoRetenc.json";
        public static string cTipoDividendoOUtilidadDistrib = "sat.c_TipoDividendoOUtilidadDistrib.json";
        public static string cTipoImpuesto = "sat.c_TipoImpuesto.json";
        public static string cTipoPagoRet = "sat.c_TipoPagoRet.json";

        public static string cClaveProdServCP = "sat.c_ClaveProdServCP.json";
        public static string cClaveUnidadPeso = "sat.c_ClaveUnidadPeso.json";
        public static string cConfigAutotransporte = "sat.c_ConfigAutotransporte.json";
        public static string cCveTransporte = "sat.c_CveTransporte.json";
        public static string cEstaciones = "sat.c_Estaciones.json";
        public static string cTipoEstacion = "sat.c_TipoEstacion.json";
        public static string cClaveTipoCarga = "sat.c_ClaveTipoCarga.json";
        public static string cCodigoTransporteAereo = "sat.c_CodigoTransporteAereo.json";
        public static string cConfigMaritima = "sat.c_ConfigMaritima.json";
        public static string cContenedor = "sat.c_Contenedor.json";
        public static string cContenedorMaritimo = "sat.c_ContenedorMaritimo.json";
        public static string cDerechosDePaso = "sat.c_DerechosDePaso.json";
        public static string cFiguraTransporte = "sat.c_FiguraTransporte.json";
        public static string cMaterialPeligroso = "sat.c_MaterialPeligroso.json";
        public static string cNumAutorizacionNaviero = "sat.c_NumAutorizacionNaviero.json";
        public static string cParteTransporte = "sat.c_ParteTransporte.json";
        public static string cSubTipoRem = "sat.c_SubTipoRem.json";
        public static string cTipoCarro = "sat.c_TipoCarro.json";
        public static string cTipoDeServicio = "sat.c_TipoDeServicio.json";
        public static string cTipoDeTrafico = "sat.c_TipoDeTrafico.json";
        public static string cTipoEmbalaje = "sat.c_TipoEmbalaje.json";
        public static string cTipoPermiso = "sat.c_TipoPermiso.json";

        public static string cBanco = "sat.c_Banco.json";
        public static string cOrigenRecurso = "sat.c_OrigenRecurso.json";
        public static string cPeriodicidadPago = "sat.c_PeriodicidadPago.json";
        public static string cRiesgoPuesto = "sat.c_RiesgoPuesto.json";
        public static string cTipoContrato = "sat.c_TipoContrato.json";
        public static string cTipoDeduccion = "sat.c_TipoDeduccion.json";
        public static string cTipoHoras = "sat.c_TipoHoras.json";
        public static string cTipoIncapacidad = "sat.c_TipoIncapacidad.json";
        public static string cTipoJornada = "sat.c_TipoJornada.json";
        public static string cTipoNomina = "sat.c_TipoNomina.json";
        public static string cTipoOtroPago = "sat.c_TipoOtroPago.json";
        public static string cTipoPercepcion = "sat.c_TipoPercepcion.json";
        public static string cTipoRegimen = "sat.c_TipoRegimen.json";

        public static string cTipoInmueble = "sat.c_tipoinmueble.json";
        public static string cClaveEntidad = "sat.c_claveentidad.json";
        public static string cClavePedimento = "sat.c_ClavePedimento.json";
        public static string cIncoterm = "sat.c_Incoterm.json";
        public static string cMotivoTraslado = "sat.c_MotivoTraslado.json";
        public static string cTipoOperacion = "sat.c_TipoOperacion.json";
        public static string cUnidadAduana = "sat.c_UnidadAduana.json";

        public static string cTAR = "sat.c_TAR.json";
        public static string cClaveTipoCombustible = "sat.c_ClaveTipoCombustible.json";
        public static string cActividad = "sat.c_Actividad.json";

        public static string cClavePagoPedimento = "sat.c_ClavePagoPedimento.json";
        public static string cMes = "sat.c_Mes.json";
        public static string dSubActividad = "sat.c_SubActividad.json";
        public static string cTarea = "sat.c_Tarea.json";
        public static string cTipoDecreto = "sat.c_TipoDecreto.json";
        public static string cTipoVehiculo_r = "sat.c_TipoVehiculo_r.json";
        public static string cTipoVehiculo_s = "sat.c_TipoVehiculo_s.json";
        public static string cVehiculoEnajenado = "sat.c_VehiculoEnajenado.json";


        /// <summary>
        /// Reading basePath here triggers the folder search if nothing is cached. With a blank
        /// basePath, Path.Combine returns the file name alone, so PathOf(cPais) gives
        /// sat.c_Pais.json, resolved against the working directory.
        /// </summary>
        public static string PathOf(string filename)
        {
            return Path.Combine(basePath, filename);
        }
    }
}
