using System;
using System.Collections;
using GaltaNex.LADDERDEFS;
namespace GaltaNex.LADDER
{
	
	/// <summary>
	/// Summary description for RefCruzada.
	/// </summary>
	internal class RefCruzada:CollectionBase
	{
		internal RefCruzada()
		{
		}

		internal void Incializa()
		{
			Clear();
		}

		//coleta todos os endr linhas referenciados na matriz do ladder
		
		//1-instr: CTT/OUT p/ CTTOUT
		internal ObjInstr VerifInstrEndr_CTTOUT(Ladder ladder, int endr, out int nlinha, out int poslinha)
		{
			Opc_CTT ctt;
			Opc_OUT outt;
			int n;
			for (n=0;n<ladder.Count;n++)
			{
				LinhaLadder ll=ladder.GetLinhaLadder(n);
				for (int m=0;m<ll.Count;m++)
				{
					ObjInstr oi=(ObjInstr)ll.GetInstr(m);
					switch(oi.OpCode)
					{
						case TOpCode.CTT:
							ctt=(Opc_CTT)oi;
							if (ctt.Endr==endr)
							{
								nlinha=n;
								poslinha=m;
								return oi;
							}
							break;
						case TOpCode.OUT:
							outt=(Opc_OUT)oi;
							if (outt.Endr==endr)
							{
								nlinha=n;
								poslinha=m;
								return oi;
							}
							break;
						default:
							break;
					}
				}
			}
			nlinha=0;
			poslinha=0;
			return null; //endr inexistente => msg fim de percurso...
		}
		internal ObjInstr VerifInstrEndr_CTTOUT(Ladder ladder, int endr, out int nlinha)
		{
			// verificar instrucoes CTT ou OUT... no ladder...
			int poslinha;
			return VerifInstrEndr_CTTOUT(ladder,endr,out nlinha, out poslinha);
		}

		//2-instr: CTT,OUT,TMRCTD,...instrucoes que alteram o bit dentro de uma linha ladder... LinhaLadder
		internal int ProcPosEndrLinha(TOpCode topc, Ladder ladder, int nlinha, int endr_pesq, out ArrayList arl_pos, out ArrayList arl_objinstr)
		{
		
			//verificar instructions CTT||OUT||...lendo posicoes e armazenando em arraylist
			arl_pos=new ArrayList();
			arl_objinstr=new ArrayList();
			LinhaLadder ll=ladder.GetLinhaLadder(nlinha);
			for (int n=0;n<ll.Count;n++)
			{
				ObjInstr oi=(ObjInstr)ll.GetInstr(n);
				switch (oi.OpCode)
				{
					case TOpCode.CTT:
						if (topc==TOpCode.CTT) //verificar se e CTT
						{
							Opc_CTT ctti=(Opc_CTT)oi;
							if (ctti.Endr==endr_pesq)
							{
								arl_pos.Add(n);
								arl_objinstr.Add(oi);
							}
						}
						break;
					case TOpCode.OUT:
						if (topc==TOpCode.CTT) //verificar se é CTT
						{
							Opc_OUT outt=(Opc_OUT)oi;
							if (outt.Endr==endr_pesq)
							{
								arl_pos.Add(n);
								arl_objinstr.Add(oi);
							}
						}
						break;
					case TOpCode.TMRCTD:
						if (topc==TOpCode.TMRCTD) //verificar se é TMRCTD
						{
							Opc_TMRCTD tmrctd=(Opc_TMRCTD)oi;
							if (tmrctd.Endr==endr_pesq)
							{
								arl_pos.Add(n);
								arl_objinstr.Add(oi);
							}
						}
						break;
					default:
						break;
				}
			}
			return arl_pos.Count;
		}

		//trocar todas as instrTMR/CTD na msg linha com o endr_old para endr_novo
		internal int TrocaEndrLinhaTempCont(bool ftimer, Ladder ladder, int nlinha, int endr_old, int endr_novo)
		{
			int ncont=0;
			//verificar instrucoes tmrctd na linha atual
			LinhaLadder ll=ladder.GetLinhaLadder(nlinha);
			for (int n=0;n<ll.Count;n++)
			{
				ObjInstr oi=(ObjInstr)ll.GetInstr(n);
				switch (oi.OpCode)
				{
					case TOpCode.TMRCTD:
						Opc_TMRCTD tmrctd=(Opc_TMRCTD)oi;
						bool fsel=false;
						switch(tmrctd.Tipo)
						{
							case TTmrCtd.TMRUP10:
							case TTmrCtd.TMRDN10:
							case TTmrCtd.TMRUP100:
							case TTmrCtd.TMRDN100:
								fsel=ftimer; //trocar apenas se TIMERS e ftimer=true
								break;
							case TTmrCtd.CTDUP:
							case TTmrCtd.CTDDN:
								fsel=!ftimer; //trocar apenas se CONTs e ftimer=false...
								break;
						}
						//em cada TMRCTD proc a posicoes da lista de pos das instrs encontradas...
						if (fsel)
							if (tmrctd.Endr==endr_old)
							{
								//alterar intrucao...
								ladder.AltInstrTMRCTD(ll,n,endr_novo);
								ncont++;
							}
						break;
					default:
						break;
				}
			}
			return ncont;
		}

		//trocar todas as instrCT/OUT na msg linha com o endr_old para endr_novo
		internal int TrocaEndrLinhaContato(Ladder ladder, int nlinha, int endr_old, int endr_novo)
		{
			int ncont=0;
			//verificar instrucoes CTT/OUT na linha atual
			LinhaLadder ll=ladder.GetLinhaLadder(nlinha);
			for (int n=0;n<ll.Count;n++)
			{
				ObjInstr oi=(ObjInstr)ll.GetInstr(n);
				switch (oi.OpCode)
				{
					case TOpCode.CTT:
						Opc_CTT ctt=(Opc_CTT)oi;
							if (ctt.Endr==endr_old)
							{
								//alterar intrucao...
								ladder.AltInstrCTT(ll,n,endr_novo);
								ncont++;
							}
						break;
					case TOpCode.OUT:
						Opc_OUT outt=(Opc_OUT)oi;
						if (outt.Endr==endr_old)
						{
							//alterar intrucao...
							ladder.AltInstrOUT(ll,n,endr_novo);
							ncont++;
						}
						break;
					default:
						break;
				}
			}
			return ncont;
		}

		//trocar todas as intrCTT com NA/NF...
		internal int TrocaNANFLinha(Ladder ladder, int nlinha, int endr_pesq)
		{
			int ncont=0;
			//verificar instrucoes CTT na linha atual
			LinhaLadder ll=ladder.GetLinhaLadder(nlinha);
			for (int n=0;n<ll.Count;n++)
			{
				ObjInstr oi=(ObjInstr)ll.GetInstr(n);
				switch (oi.OpCode)
				{
					case TOpCode.CTT:
						Opc_CTT ctt=(Opc_CTT)oi;
						if (ctt.Endr==endr_pesq)
						{
							//alternar intrucao NA/NF...
							TCTTNANF nanf=ctt.NANF==TCTTNANF.NA?TCTTNANF.NF:TCTTNANF.NA;
							ladder.AltInstrCTT(ll,n,endr_pesq,nanf);
							ncont++;
						}
						break;
					default:
						break;
				}
			}
			return ncont;
		}

		//vericar instrucoes timer/contador ... pesquisa em todo o ladder ...
		internal ObjInstr VerifInstrEndr_TMRCTD(Ladder ladder, int endr, int nlinat, out int nlinha, out int poslinha)
		{
			Opc_TMRCTD tmrctd;
			int n;
			for (n=0;n<ladder.Count;n++)
			{
				if ((nlinat<0)||(n!=nlinat))
				{
					LinhaLadder ll=ladder.GetLinhaLadder(n);
					for (int m=0;m<ll.Count;m++)
					{
						ObjInstr oi=(ObjInstr)ll.GetInstr(m);
						switch(oi.OpCode)
						{
							case TOpCode.TMRCTD:
								tmrctd=(Opc_TMRCTD)oi;
								if (tmrctd.Endr==endr)
								{
									nlinha=n;
									poslinha=m;
									return oi;
								}
								break;
							default:
								break;
						}
					}
				}
			}
			nlinha=0;
			poslinha=0;
			return null; //endr inexistente => msg fim de percurso...
		}
		internal ObjInstr VerifInstrEndr_TMRCTD(Ladder ladder, int endr, int nlinat, out int nlinha)
		{
			//verificar linha atual (IHM_linha) e procurar na lista
			int poslinha;
			return VerifInstrEndr_TMRCTD(ladder,endr,nlinat,out nlinha,out poslinha);
		}	
		internal ObjInstr VerifInstrEndr_TMRCTD(Ladder ladder, int endr)
		{
			int poslinha,nlinha;
			return VerifInstrEndr_TMRCTD(ladder,endr,-1,out nlinha,out poslinha);
		}	
		//Proc proxima posicao off/free encontrada para atribuir ao TMRCTD
		internal int ProcProxEndr_TMRCTD(Ladder ladder)
		{
			//verifica nos enderecos 0-99 qual deles esta livre p/ TIMER
			int endrprox;
			for (int n=0;n<99;n++)
			{
				endrprox=n;
				bool ff=false;
				Opc_TMRCTD tmrctd;
				for (int q=0;(!ff)&&(q<ladder.Count);q++)
				{
					LinhaLadder ll=ladder.GetLinhaLadder(q);
					for (int p=0;(!ff)&&(p<ll.Count);p++)
					{
						ObjInstr oi=(ObjInstr)ll.GetInstr(p);
						switch (oi.OpCode)
						{
							case TOpCode.TMRCTD:
								tmrctd=(Opc_TMRCTD)oi;
								if (tmrctd.Endr==endrprox)
								{
									//verificar se o endrprox é de um TMRCTD... se for TMRCTD, desconsidera-lo e continua a pesquisar os outros
									switch (tmrctd.Tipo)
									{
										case TTmrCtd.TMRUP10:
										case TTmrCtd.TMRDN10:
										case TTmrCtd.TMRUP100:
										case TTmrCtd.TMRDN100:
											// ff ends the scan of this address, since one timer is
											// enough to mark it used.
											ff=true; //se tmrup ou tmrdn, e igual, endr ocupado p/ TIMER... prox#...
											break;
										case TTmrCtd.CTDDN:
										case TTmrCtd.CTDUP:
											ff=false; //se ctddn/ctdup , e igual, endr livre p/ TIMER, retornar incremento endrprox... 
											break;
										default:
											break;
									}
								}
								break;
							default:
									break;
						}
					}
				}
				if(!ff) 
				{
					return endrprox;
				}
			}
			return -1; //esgotado espaco de timers
		}
	}
}
