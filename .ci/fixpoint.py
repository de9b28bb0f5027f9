#!/usr/bin/env python3
"""Finds the files of a project that compile: builds, leaves out every file with an error, and repeats until the
build is clean. Rewrites the <Compile Remove> block between <!-- fixpoint:begin --> and <!-- fixpoint:end --> in
the csproj, one line per file with the first error as its reason.
usage: .ci/fixpoint.py path/to/Project.csproj ARTIFACTS_PATH [--keep]   (--keep: start from the current list)"""
import os,re,subprocess,sys,html
proj=os.path.abspath(sys.argv[1]); art=sys.argv[2]; keep='--keep' in sys.argv
pdir=os.path.dirname(proj)
text=open(proj).read()
begin,end='<!-- fixpoint:begin -->','<!-- fixpoint:end -->'
pre,rest=text.split(begin); block,post=rest.split(end)
removed={}
if keep:
    for m in re.finditer(r'<Compile Remove="([^"]+)" />\s*<!-- (.*?) -->',block): removed[m.group(1)]=html.unescape(m.group(2))
pat=re.compile(r"^(/.*?\.cs)\(\d+,\d+\): error (CS\d+): (.*) \[([^\[\]]*\.csproj)\]$")
def write():
    lines=''.join(f'\n    <Compile Remove="{f}" /> <!-- {html.escape(r,quote=False).replace("--","- -")} -->' for f,r in sorted(removed.items()))
    body=f'\n  <ItemGroup>{lines}\n  </ItemGroup>\n  ' if removed else '\n  '
    open(proj,'w').write(pre+begin+body+end+post)
it=0
while True:
    it+=1
    write()
    out=subprocess.run(['dotnet','build',proj,'--artifacts-path',art,'-v:q','-nologo','-clp:NoSummary'],capture_output=True,text=True).stdout
    if it==1: open(os.environ.get('FIXPOINT_LOG','/tmp/fixpoint_first.log'),'w').write(out)
    errs={}
    other=[]
    for line in out.splitlines():
        m=pat.match(line.strip())
        if not m: 
            if ' error ' in line: other.append(line)
            continue
        f,code,msg,p=m.groups()
        if os.path.abspath(p)!=proj:
            other.append(line); continue
        rel=os.path.relpath(f,pdir)
        msg=re.sub(r' \(are you missing[^)]*\)','',msg).replace('The type or namespace name ','')
        if rel not in errs: errs[rel]=f'{code} {msg}'[:160]
    print(f'iteration {it}: {len(errs)} files with errors, {len(removed)} left out',flush=True)
    if not errs:
        if other: print('errors outside the project:\n'+'\n'.join(sorted(set(other))[:20]))
        break
    removed.update(errs)
write()
print(f'done: {len(removed)} files left out')
