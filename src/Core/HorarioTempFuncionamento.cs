/*
 * Wraps a line's type, number and raw hours string, parsing the hours into Horario entries on
 * demand and naming the operating company.
 */
using System;
using System.Collections.Generic;
using Core.Model;

namespace Core
{
	public class HorarioTempFuncionamento
	{
		protected List<Horario> HorariosFuncionamento;

		public ELinhaTipo tipo { get; set; }
		public string horario { get; set; }
		public string numeroLinha { get; set; }

		/// <summary>
		/// Line numbers "4" and "5" map to their own companies. Any other line casts tipo straight
		/// to ELinhaEmpresa, so both enums must share values.
		/// </summary>
		public ELinhaEmpresa Empresa{
			get{
				if (!string.IsNullOrEmpty (numeroLinha)) {
					if (numeroLinha.Equals ("4")) {
						return ELinhaEmpresa.ViaQuatro;
					} else if (numeroLinha.Equals ("5")) {
						return ELinhaEmpresa.ViaMobilidade;
					}
				}
				return (ELinhaEmpresa) this.tipo;
			}
		}

		public List<Horario> RecuperarHorario()
		{
			// Parsed only once. Segments are split on ';' and each on '/' into two parts, so
			// "A/B;C/D" yields two Horario entries. An empty string returns null.
			if (!string.IsNullOrEmpty (this.horario) && HorariosFuncionamento == null) {
				// Quebra os horarios de funcionamento separando por semana e fim de semana.
				string[] horarios = this.horario.Split (';');

				this.HorariosFuncionamento = new List<Horario> ();
				string[] horariosTemp;
				foreach (string horario in horarios) {
					horariosTemp = horario.Split (new char[] { '/' });

					this.HorariosFuncionamento.Add (new Horario (horariosTemp [0], horariosTemp [1]));
				}
			}

			return this.HorariosFuncionamento;
		}

        public string RecuperarNome()
        {
            return Mensagem.TextoMensagem(Empresa.Description());
        }
	}
}
